/*
 * Stores and reads the player's persistent game state through Unity's PlayerPrefs, with each
 * get/set pair sharing one key string. Per-item values such as carriage counts, unlock flags and
 * train speeds build their key by appending a number, so each number gets its own entry. Keys
 * never written read back as 0 for ints or an empty string for strings, which the unlock and
 * rating checks treat as false.
 */
using UnityEngine;

public static class GameData {

    /// <summary>
    /// Key is "NoOfAddCarriage" plus the number, e.g. 2 gives "NoOfAddCarriage2"; a number never
    /// set returns 0.
    /// </summary>
    public static int NoOfCarriageAdded(int no)
	{
		return PlayerPrefs.GetInt ("NoOfAddCarriage"+no);
	}
	public static void SetNoOfAddedCarriage(int no,int val)
	{
		PlayerPrefs.SetInt ("NoOfAddCarriage"+no,val);

	}

	/// <summary>
	/// Kept under "Carriage" plus the number, a separate key from the added-carriage count above.
	/// </summary>
	public static int GetTotalCarriage(int no)
	{
		return PlayerPrefs.GetInt ("Carriage"+no);
	}
	public static void SetTotalCarriage(int no,int val)
	{
		PlayerPrefs.SetInt ("Carriage"+no,val);
	}

	public static bool IsLevelUnLock(int lvlNo)
	{
		// Level 1 counts as unlocked even with no stored flag; other levels need exactly "true" as
		// written by UnLockLevel, e.g. level 3 reads "Is3UnLock".
		if(PlayerPrefs.GetString("Is"+lvlNo+"UnLock")=="true" || lvlNo==1)
		{
			return true;
		}
		return false;

	}
	public static void SetTotalXp(int val)
	{
		PlayerPrefs.SetInt ("TotalXP",val);
	}
	public static int GetTotalXp()
	{
		return PlayerPrefs.GetInt("TotalXP");
	}
	public static void UnLockLevel(int lvlNo)
	{
		PlayerPrefs.SetString("Is"+lvlNo+"UnLock","true");
	}


	public static int GetStarted()
	{
		return PlayerPrefs.GetInt ("IsStarted");
	}
	public static void SetStarted()
	{
		// The bonus of 2 gems is granted only while IsStarted is still 0, so repeated calls add it
		// once.
		if(PlayerPrefs.GetInt ("IsStarted")==0)
		{
			PlayerPrefs.SetInt ("Gems",PlayerPrefs.GetInt ("Gems")+2);
		}
		PlayerPrefs.SetInt ("IsStarted",1);
	}
    
  
        public static int GetMode()
        {
            return PlayerPrefs.GetInt("Mode");
        }
        public static void SetMode(int val)
        {
            PlayerPrefs.SetInt("Mode", val);
        }

    public static int Level()
    {
        return PlayerPrefs.GetInt("Level");
    }
    public static void SetLevel(int val)
    {
        PlayerPrefs.SetInt("Level", val);
    }

        public static int GetTrainSpeed(int trainNo)
        {
            // An unset train speed falls back to 120 rather than 0.
            return PlayerPrefs.GetInt("Train" + trainNo+"Speed",120);
        }
        public static void SetTrainSpeed(int trainNo,int speedvalue)
        {
        PlayerPrefs.SetInt("Train" + trainNo+"Speed", speedvalue);
        }

	public static bool IsTrainUnlock(int no)
	{
		// Train 1 is always unlocked; other trains need the "true" string that UnlockTrain stores.
		if(PlayerPrefs.GetString("IsTrainUnlock"+no)=="true" || no==1)
		{
			
			return true;
		}
		return false;
	}
	public static void UnlockTrain(int no)
	{
		PlayerPrefs.SetString("IsTrainUnlock"+no,"true");
		
	}
        
	public static int GetCurrentTrainNo()
	{
		return PlayerPrefs.GetInt ("CurrentTrain");
	}
	public static void SetCurrentTrainNo(int no)
	{
		PlayerPrefs.SetInt ("CurrentTrain",no);
	}


    public static string IsFrom()
    {
        return PlayerPrefs.GetString("IsFrom");
    }

    public static void SetIsFrom(string val)
    {
        PlayerPrefs.SetString("IsFrom", val);
    }

    public static int GetTotalGems()
    {
        return PlayerPrefs.GetInt("Gems");
    }

        public static int GetTotalDollar()
        {
            return PlayerPrefs.GetInt("Dollar");
        }
        public static void SetDollar(int val)
        {
            PlayerPrefs.SetInt("Dollar", val);
        }

        /// <summary>
        /// Overwrites the gem total, including any start-up bonus added by SetStarted.
        /// </summary>
        public static void SetGems(int val)
    {
        PlayerPrefs.SetInt("Gems", val);

    }
        public static void SetCoins(int val)
        {
            PlayerPrefs.SetInt("Coins", val);
        }
       
        public static int GetCoins()
        {
            return PlayerPrefs.GetInt("Coins");
        }

    public static bool isRated()
    {
        // Only the exact string "true" counts as rated; any other value passed to SetIsRated reads
        // back as false.
        if(PlayerPrefs.GetString("IsRated")=="true")
        {
            return true;
        }
        return false;
    }
    public static void SetIsRated(string val)
    {
        PlayerPrefs.SetString("IsRated",val);

    }

    }
