/*
 * Static helpers that play short game sounds through MasterAudio. Each play method returns early
 * while MasterAudio.Instance is null, then plays a named variation from a sound group at full
 * volume, default pitch and no delay. Symbol results share one group, win themes another, and
 * cash, coin, lucky and big-small sounds a common group, so a Stop method silences everything
 * played in its group. The stop methods make no Instance check.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MariSlotsHKPlaySound {
	public static void HuPho(){
		if(MasterAudio.Instance == null)
			return;
		// HuPho has its own group, so StopHuPho can end it without touching other sounds.
		MasterAudio.PlaySound("SlotsMariHKHuPho", 1f, null, 0f, "HuPho");
	}

	public static void StopHuPho(){
		MasterAudio.StopAllOfSound("SlotsMariHKHuPho");
	}

	public static void Bet(string soundName){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKBet", 1f, null, 0f, soundName);
	}

	public static void Spin(string soundName){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKSpin", 1f, null, 0f, soundName);
	}

	public static void CashIn(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKCommon", 1f, null, 0f, "CashIn");
	}
    public static void ReceiveCoin()
    {
        if (MasterAudio.Instance == null)
            return;
        MasterAudio.PlaySound("SlotsMariHKCommon", 1f, null, 0f, "ReceiveCoin");
    }

    public static void WinTheme(){
		if(MasterAudio.Instance == null)
			return;
		// The int overload of Random.Range excludes its maximum, so idx is 1 to 15; the "00"
		// format pads it, e.g. 7 gives variation "C07".
		int idx = Random.Range(1, 16);
		MasterAudio.PlaySound("SlotsMariHKWin", 1f, null, 0f, "C" + idx.ToString("00"));
	}

	public static void Apple(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Apple");
	}

	public static void Bar(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Bar");
	}

	public static void Bell(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Bell");
	}

	public static void Lucky(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Lucky");
	}

	public static void Mango(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Mango");
	}

	public static void Orange(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Orange");
	}

	public static void Seven(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Seven");
	}

	public static void Star(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Star");
	}

	public static void Watermelon(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKResult", 1f, null, 0f, "Watermelon");
	}

	/// <summary>
	/// Stops every voice of the win group, whichever of C01 to C15 WinTheme picked.
	/// </summary>
	public static void StopWinSound(){
		MasterAudio.StopAllOfSound("SlotsMariHKWin");
	}

	/// <summary>
	/// Stops the whole common group, which covers CashIn, ReceiveCoin, LuckyLose, LuckyWait,
	/// LuckyBoom and the BigSmall sounds.
	/// </summary>
	public static void StopCommonSound(){
		MasterAudio.StopAllOfSound("SlotsMariHKCommon");
	}

	public static void LuckyLose(){
		if(MasterAudio.Instance == null)
			return;
		// Reuses the first big-small lose variation from the common group.
		MasterAudio.PlaySound("SlotsMariHKCommon", 1f, null, 0f, "BigSmallLose1");
	}

	public static void LuckyWait(int index){
		if(MasterAudio.Instance == null)
			return;
		// index is appended unchecked, e.g. 3 plays variation "Lucky3".
		MasterAudio.PlaySound("SlotsMariHKCommon", 1f, null, 0f, "Lucky" + index);
	}

	public static void LuckyBoom(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKCommon", 1f, null, 0f, "LuckyBoom");
	}

	public static void BigSmall(){
		if(MasterAudio.Instance == null)
			return;
		MasterAudio.PlaySound("SlotsMariHKCommon", 1f, null, 0f, "BigSmall");
	}

	public static void BigSmallLose(){
		if(MasterAudio.Instance == null)
			return;
		// Random.Range(1, 3) yields 1 or 2, choosing BigSmallLose1 or BigSmallLose2.
		int idx = Random.Range(1, 3);
		MasterAudio.PlaySound("SlotsMariHKCommon", 1f, null, 0f, "BigSmallLose" + idx);
	}

	public static void BigSmallWin(){
		if(MasterAudio.Instance == null)
			return;
		// Picks one of BigSmallWin1 to BigSmallWin4, since the maximum 5 is excluded.
		int idx = Random.Range(1, 5);
		MasterAudio.PlaySound("SlotsMariHKCommon", 1f, null, 0f, "BigSmallWin" + idx);
	}
}
