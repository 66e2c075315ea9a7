/// <summary>
/// Static helpers that convert GameEnum values to and from three-letter game ids and convert them
/// to asset bundle names. Only games listed in both id switches round-trip; any other id maps back
/// to XocDia. The two-argument bundle-name overload reuses the one-argument version.
/// </summary>
public class GameHelper
{
	public GameHelper() { }

	public static GameEnum GetGameEnumFromId(string game)
	{
		// Lowercasing makes the match case-insensitive, so uppercase ids from GetGameId such as
		// "TXM" still match; a null game throws.
		switch (game.ToLower())
		{
			case "txm":
				return GameEnum.TaiXiu;
			case "pkm":
				return GameEnum.PokerMini;
			case "spn":
				return GameEnum.VQMM;
			case "xes":
				return GameEnum.SlotsMari;
			case "xhk":
				return GameEnum.SlotsHK;
			case "slo":
				return GameEnum.SlotMachine;
			case "sl3":
				return GameEnum.Slot33;
			case "drg":
				return GameEnum.DogRacing;
			// Any unlisted id, including "xdg", "lho" and "pkj", lands here.
			default:
				return GameEnum.XocDia;
		}
	}

	public static string GetGameId(GameEnum game)
	{
		switch (game)
		{
			case GameEnum.XocDia:
				return "XDG".ToUpper();
			case GameEnum.TaiXiu:
				return "TXM".ToUpper();
			case GameEnum.PokerMini:
				return "pkm".ToUpper();
			case GameEnum.VQMM:
				return "spn".ToUpper();
			case GameEnum.PokerLongHo:
				return "lho".ToUpper();
			case GameEnum.SuperPoker:
				return "pkj".ToUpper();
			case GameEnum.SlotsMari:
				return "xes".ToUpper();
			case GameEnum.SlotsHK:
				return "xhk".ToUpper();
			case GameEnum.SlotMachine:
				return "slo".ToUpper();
			case GameEnum.Slot33:
				return "sl3".ToUpper();
			case GameEnum.DogRacing:
				return "drg".ToUpper();
			// GameEnum values not listed return the literal text "NULL", not a null reference.
			default:
				return "NULL";
		}
	}

	public static string GetGameAssetBundleName(GameEnum game)
	{
		switch (game)
		{
			case GameEnum.XocDia:
				return "xocdia";
			case GameEnum.TaiXiu:
				return "taixiu";
			case GameEnum.PokerMini:
				return "minipoker";
			case GameEnum.VQMM:
				return "vqmm";
			case GameEnum.PokerLongHo:
				return "pokerlongho";
			case GameEnum.SuperPoker:
				return "superpoker";
			case GameEnum.SlotsMari:
				return "slotsmari";
			case GameEnum.SlotsHK:
				return "slotsmarihk";
			case GameEnum.SlotMachine:
				return "scene/slotmachine/";
			case GameEnum.Slot33:
				return "slot33";
			case GameEnum.DogRacing:
				return "scene_dogracing";
			default:
				return string.Empty;
		}
	}

	public static string GetGameAssetBundleName(GameEnum game, int gameIndex)
	{
		// Only these two games append the index. For example, SlotMachine with 2 gives
		// "scene/slotmachine/2" and Slot33 with 3 gives "slot333"; every other game ignores
		// gameIndex.
		if (game == GameEnum.SlotMachine || game == GameEnum.Slot33)
		{
			return GetGameAssetBundleName(game) + gameIndex;
		}
		return GetGameAssetBundleName(game);
	}
}
