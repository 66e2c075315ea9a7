/*
 * Static helpers that play or stop slot-game sounds through MasterAudio, each naming a sound group
 * and a variation within it. Every play helper returns early when there is no MasterAudio
 * instance. The two stop helpers call StopAllOfSound without that check. Several helpers add a
 * random numeric suffix so that a different clip can play each time.
 */
using DarkTonic.MasterAudio;
using UnityEngine;


public class MariSlotsPlaySound
{
	/// <summary>
	/// soundName is passed straight through as the variation name inside the SlotsMariBet group.
	/// </summary>
	public static void Bet(string soundName)
	{
        if(MasterAudio.Instance == null)
        {
            return;
        }
		// The arguments are the group, full volume, no pitch value, no delay, the variation name,
		// and two false flags.
		MasterAudio.PlaySound("SlotsMariBet", 1f, null, 0f, soundName, false, false);
	}

	public static void Spin(string soundName)
	{
		if (MasterAudio.Instance == null)
		{
			return;
		}
		MasterAudio.PlaySound("SlotsMariSpin", 1f, null, 0f, soundName, false, false);
	}

	public static void CashIn()
	{
		if (MasterAudio.Instance == null)
		{
			return;
		}
		// CashIn and ReceiveCoin both play in SlotsMariCommon, so StopCommonSound stops them too.
		MasterAudio.PlaySound("SlotsMariCommon", 1f, null, 0f, "CashIn", false, false);
	}

	public static void ReceiveCoin()
	{
		if (MasterAudio.Instance == null)
		{
			return;
		}
		MasterAudio.PlaySound("SlotsMariCommon", 1f, null, 0f, "ReceiveCoin", false, false);
	}

	public static void WinTheme()
	{
        if(MasterAudio.Instance == null)
        {
            return;
        }
        // Range excludes 16 and gives 1 to 15. The "00" format pads the number, so the names run
        // from C01 to C15.
        int index = UnityEngine.Random.Range(1, 16);
        MasterAudio.PlaySound("SlotsMariWin", 1f, null, 0f, "C" + index.ToString("00"), false, false);
    }


    //RESULT
    public static void Apple()
    {
        if(MasterAudio.Instance == null)
        {
            return;
        }
        // The nine result helpers differ only in the variation name they play from
        // SlotsMariResult.
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Apple", false, false);
    }

    public static void Bar()
    {
        if(MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Bar", false, false);
    }

    public static void Bell()
    {
        if(MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Bell", false, false);
    }

    public static void Lucky()
    {
        if  (MasterAudio.Instance == null)
        {
            return;
        }
        // This plays in the result group. LuckyWait uses the common group, where "Lucky" plus a
        // number names different variations.
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Lucky", false, false);
    }



    public static void Mango()
    {
        if(MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Mango", false, false);
    }

    public static void Orange()
    {
        if (MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Orange", false, false);
    }

    public static void Seven()
    {
        if  (MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Seven", false, false);
    }

    public static void Star()
    {
        if  (MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Star", false, false);
    }

    public static void Watermelon()
    {
        if  (MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariResult", 1f, null, 0f, "Watermelon", false, false);
    }

    public static void StopWinSound()
    {
        // Stops every playing clip in the win group, such as the one WinTheme started.
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("SlotsMariWin");
    }

    public static void StopCommonSound()
    {
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("SlotsMariCommon");
    }

    public static void LuckyLose()
    {
        if (MasterAudio.Instance == null)
        {
            return;
        }
        // Range(1, 3) yields 1 or 2, so the variation is LuckyLose1 or LuckyLose2.
        int index = UnityEngine.Random.Range(1, 3);
        MasterAudio.PlaySound("SlotsMariCommon", 1f, null, 0f, "LuckyLose" + index, false, false);
    }

    public static void LuckyWait(int index)
    {
        if (MasterAudio.Instance == null)
        {
            return;
        }
        // The caller's index is appended as is, so 2 plays Lucky2.
        MasterAudio.PlaySound("SlotsMariCommon", 1f, null, 0f, "Lucky" + index, false, false);
    }

    public static void LuckyBoom()
    {
        if (MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariCommon", 1f, null, 0f, "LuckyBoom", false, false);
    }

    public static void BigSmall()
    {
        if (MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound("SlotsMariCommon", 1f, null, 0f, "BigSmall", false, false);
    }

    public static void BigSmallLose()
    {
        if (MasterAudio.Instance == null)
        {
            return;
        }
        // This uses the same 1-or-2 pick as LuckyLose.
        int index = UnityEngine.Random.Range(1, 3);
        MasterAudio.PlaySound("SlotsMariCommon", 1f, null, 0f, "BigSmallLose" + index, false, false);
    }

    public static void BigSmallWin()
    {
        if (MasterAudio.Instance == null)
        {
            return;
        }
        // Range(1, 5) gives 1 to 4, so the variation is BigSmallWin1 through BigSmallWin4.
        int index = UnityEngine.Random.Range(1, 5);
        MasterAudio.PlaySound("SlotsMariCommon", 1f, null, 0f, "BigSmallWin" + index, false, false);
    }
}
