/*
 * Holds the game's single shared state object. On first access it loads the player configuration
 * and the inventory pack as JSON from PlayerPrefs, falling back to bundled Resources text files,
 * then migrates old saves, builds the weapon list from table rows and loads tips. Shop, mission
 * and payment code later change playerConfiguration and userPack in memory, and many of these
 * calls end with save(), which writes both back to PlayerPrefs as JSON. The spinner, special-offer
 * and ad-count timers compare whole local days taken from DateTime ticks that are stored as
 * strings. Code reached during construction receives the instance as a parameter, because the
 * static field is only set after the constructor returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Lantevan.Transport;

public partial class GameSetting
{
    /// <summary>
    /// Number of completed missions that checkSpecialOffTime requires before it starts or renews a
    /// special offer; below 10, needPopupSpecialOff is never set there.
    /// </summary>
    public const int specialOffShowedAfterMissionCount = 10;
    /// <summary>
    /// Stored in PlayerPrefs as an int, 1 for true and 0 for false. When no key has been saved,
    /// GetInt returns 0, so the setting reads as false until it is set.
    /// </summary>
    public bool isNotification
    {
        get
        {
            return PlayerPrefs.GetInt("isNotification") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isNotification", value == true ? 1 : 0);
        }
    }

    /// <summary>
    /// PlayerPrefs keys under which save() stores the player configuration and the pack as JSON.
    /// The constructor reads the same keys, so renaming either one cuts off existing saves.
    /// </summary>
    private const string PlayerConfigurationKey = "PlayerConfigurationKey";
    private const string UserPackKey = "UserPackKey";

    public bool isChris = false;
    public enum BANK_SOURCE
    {
        TOPBAR,
        MAP,
        BOTTOMPANEL,
        LUCKOFMONEY
    }
    public BANK_SOURCE bankSource;

	public long specialOffDuration = 0;

    /// <summary>
    /// Stays null until the first GetInstance() call has finished constructing. Because of that,
    /// code run from the constructor is handed `this` instead of calling GetInstance().
    /// </summary>
    static GameSetting mGameSetting;

    /// <summary>
    /// Creates the instance on the first call. Later calls return that same object until
    /// refreshGameSetting replaces it.
    /// </summary>
    public static GameSetting GetInstance()
    {
        if (mGameSetting == null)
        {
            mGameSetting = new GameSetting();
        }
        return mGameSetting;
    }

    public bool isInstallFreedom = false;

    public WeaponConfiguration weaponConfiguration;
    public PlayerConfiguration playerConfiguration;
    public UserPack userPack;

    public StaticMissionContent staticMissionContent;

    public UserWeapon[] weapons;

    public WordManager wordManager;
    public DailyTaskController dailyTaskController;

    /// <summary>
    /// Backing fields for the two equipped weapons. The setters below keep the two hands distinct
    /// when they swap, and they copy the weapon ids into playerConfiguration's leftWeapon and
    /// rightWeapon.
    /// </summary>
    UserWeapon _mainWeapon;
    UserWeapon _secondWeapon;
    public UserWeapon mainWeapon
    {
        get
        {
            return _mainWeapon;
        }
        // A weapon that is in neither hand replaces the main one. The weapon already in the second
        // hand swaps places with the main one: with main A and second B, setting B gives main B
        // and second A. The if guards only the first assignment, so the id copies and save() run
        // on every set, including during construction.
        set
        {
            if (value != _mainWeapon && value != _secondWeapon)
                _mainWeapon = value;

                if (value == _secondWeapon)
                {
                    _secondWeapon = _mainWeapon;
                    _mainWeapon = value;
                }

                if (_mainWeapon != null)
                    playerConfiguration.leftWeapon.itemId = _mainWeapon.id;

                if (_secondWeapon != null)
                    playerConfiguration.rightWeapon.itemId = _secondWeapon.id;

                save();
        }
    }
    public UserWeapon secondWeapon
    {
        get
        {
            return _secondWeapon;
        }
        // Mirror of the mainWeapon setter with the hands reversed. Setting the current main weapon
        // moves the old second weapon into the main hand. The ids are copied and saved on every
        // assignment.
        set
        {
            if (value != _mainWeapon && value != _secondWeapon)
                _secondWeapon = value;

            if (value == _mainWeapon)
            {
                _mainWeapon = _secondWeapon;
                _secondWeapon = value;
            }

            if (_mainWeapon != null)
                playerConfiguration.leftWeapon.itemId = _mainWeapon.id;

            if (_secondWeapon != null)
                playerConfiguration.rightWeapon.itemId = _secondWeapon.id;

            

            save();
        }
    }

    public string[] tips;

    /// <summary>
    /// save() writes none of these session fields; it serializes only userPack and
    /// playerConfiguration. Each new instance therefore starts them over.
    /// </summary>
    public bool notShowAdThisSession = false;
    public int completeMissionThisSession = 0;
    public int lastVungleEndMissionCountThisSession = 0;
    //if first come into game,notShowFirstPurchaseBonusThisSession = true
    public bool notShowFirstPurchaseBonusThisSession = false;
    public bool hasShowedRateThisSession = false;
    public int failTimes;
    /// <summary>
    /// Local-time DateTime ticks of the first launch, kept under its own PlayerPrefs key as a
    /// decimal string.
    /// </summary>
    public long firstOpenDate;
    /// <summary>
    /// Set by checkSpecialOffTime when a new offer starts; nothing in this class clears it.
    /// </summary>
    public bool needPopupSpecialOff;

    LevelupAwardConfiguration _levelupAwardConfiguration;
    public int vungleShowedState;

    /// <summary>
    /// Order matters here. playerConfiguration must exist before the tutorial resets,
    /// StaticMissionContent and the hand lookups use it. weapons must exist before the hands are
    /// restored, and dailyTaskController must exist before checkTime() runs.
    /// </summary>
    GameSetting()
    {
        string firstOpenDateStr = PlayerPrefs.GetString("firstOpenDate", "");
        bool isFirstOpenDateGenerated = true;

        // A missing, empty or unparsable stored value all lead to the current time being taken and
        // stored. The first-open date is therefore fixed on the first launch and kept on later
        // ones.
        if (!string.IsNullOrEmpty(firstOpenDateStr))
        {
            isFirstOpenDateGenerated = false;
            try
            {
                firstOpenDate = long.Parse(firstOpenDateStr);
            }
            catch (Exception ex)
            {
                isFirstOpenDateGenerated = true;
            }
        }

        if (isFirstOpenDateGenerated)
        {
            firstOpenDate = DateTime.Now.ToLocalTime().Ticks;
            PlayerPrefs.SetString("firstOpenDate", firstOpenDate.ToString());
        }

        Debug.Log("firstOpenDate:" + firstOpenDate);

        // Sent on every construction, which includes each refreshGameSetting call.
        ThirdPartUtil.CountlyEvent("GAME_LANCH");

        isInstallFreedom = false;

        hasShowedRateThisSession = false;
        vungleShowedState = 0;

        completeMissionThisSession = 0;
        // Both suppression flags start true for every new instance.
        notShowAdThisSession = true;
        notShowFirstPurchaseBonusThisSession = true;

        string userPackString;
        // A stored pack takes precedence over the bundled "pack" resource. Unlike the player
        // configuration below, a pack read from the resource is not written to PlayerPrefs here;
        // it is stored only when save() next runs.
        if (PlayerPrefs.HasKey(UserPackKey))
        {
            userPackString = PlayerPrefs.GetString(UserPackKey);
            Debug.Log("Read UserPackString from PlayerPrefs:" + userPackString);
        }
        else
        {
            TextAsset userPackFile = Resources.Load("pack", typeof(TextAsset)) as TextAsset;
            if (userPackFile == null)
                Debug.LogError("pack not exists");

            userPackString = userPackFile.text;
            Debug.Log("Read userPackString from file:" + userPackString);
        }
        JsonReader userPackReader;
        try
        {
            userPackReader = new JsonReader(userPackString);
            userPackReader.SkipNonMembers = true;
            userPack = JsonMapper.ToObject<UserPack>(userPackReader);
        }
        catch (Exception ex)
        {
            Debug.LogError("Pack error:" + ex);
            // A stored pack that cannot be parsed falls back to the bundled pack.
            userPackReader = new JsonReader((Resources.Load("pack", typeof(TextAsset)) as TextAsset).text);
            userPackReader.SkipNonMembers = true;
            userPack = JsonMapper.ToObject<UserPack>(userPackReader);
        }
        Debug.Log("userPack:" + userPack.pack.Length);

        string playerConfigurationString;
        // On a first launch the bundled "player" text is copied into PlayerPrefs at once, so the
        // key exists even before anything saves.
        if (PlayerPrefs.HasKey(PlayerConfigurationKey))
        {
            playerConfigurationString = PlayerPrefs.GetString(PlayerConfigurationKey);
            Debug.Log("Read PlayerConfigurationKey from PlayerPrefs:" + playerConfigurationString);
        }
        else
        {
            TextAsset playerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
            if (playerConfigurationFile == null)
                Debug.LogError("player configuration not exists");
            playerConfigurationString = playerConfigurationFile.text;
            Debug.Log("Read playerConfigurationString from file:" + playerConfigurationString);
            PlayerPrefs.SetString(PlayerConfigurationKey, playerConfigurationString);
        }

        JsonReader playerConfigurationJsonReader;
        try
        {
            playerConfigurationJsonReader = new JsonReader(playerConfigurationString);
            playerConfigurationJsonReader.SkipNonMembers = true;
            playerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationJsonReader);
        }
        catch (Exception ex)
        {
            // An unparsable stored configuration is replaced by the bundled one. The pack is also
            // replaced by the bundled pack, discarding the pack loaded above, so progress and
            // inventory return to defaults together.
            Debug.LogError(ex);
            TextAsset playerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
            if (playerConfigurationFile == null)
                Debug.LogError("player configuration not exists");
            playerConfigurationString = playerConfigurationFile.text;
            PlayerPrefs.SetString(PlayerConfigurationKey, playerConfigurationString);
            JsonReader playerConfigurationReader = new JsonReader(playerConfigurationString);
            playerConfigurationReader.SkipNonMembers = true;
            playerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);

            TextAsset userPackFile = Resources.Load("pack", typeof(TextAsset)) as TextAsset;
            if (userPackFile == null)
                Debug.LogError("pack not exists");
            userPackString = userPackFile.text;

            JsonReader reader = new JsonReader(userPackString);
            reader.SkipNonMembers = true;
            userPack = JsonMapper.ToObject<UserPack>(reader);
        }

        // Saved tutorial progress is pulled back to a checkpoint. Values 0 to 14 restore full
        // defaults through reset(), 16 to 27 become 15 through reset15(), and 29 to 47 become 28
        // through reset28(). Exactly 15, exactly 28, negative values and values of 48 and above
        // are left as they are. For example, a saved 20 becomes 15 and gets the pack15 pack.
        if (playerConfiguration.tutorialsState >= 0 && playerConfiguration.tutorialsState < 15)
        {
            playerConfiguration.tutorialsState = 1;
            // reset() deletes every PlayerPrefs key, including the firstOpenDate written just
            // above and the notification and cutoff values.
            reset();
        }

        if (playerConfiguration.tutorialsState > 15 && playerConfiguration.tutorialsState < 28)
        {
            playerConfiguration.tutorialsState = 15;
            reset15();
        }
        if (playerConfiguration.tutorialsState > 28 && playerConfiguration.tutorialsState < 48)
        {
            playerConfiguration.tutorialsState = 28;
            reset28();
        }

        // The mission table needs the instance, so it is created after playerConfiguration is
        // loaded. missionPrecess is sized to it when it is absent, and grown when missions were
        // added after it was saved.
        staticMissionContent = new StaticMissionContent(this);
        // Array.Resize creates the array when it is null and keeps existing entries; new entries
        // are false. For example, 40 saved flags and 45 missions give 45 flags, the last 5 false.
        // A longer saved array is kept at its length.
        if (playerConfiguration.missionPrecess == null || playerConfiguration.missionPrecess.Length < staticMissionContent.missions.Length)
        {
            Array.Resize(ref playerConfiguration.missionPrecess, staticMissionContent.missions.Length);
        }

        // The weapons come from WeaponTableData rows. The "weapon" JSON below supplies the rest of
        // weaponConfiguration used later, such as the fail-recommend slots, grenades and payments.
        WeaponTableData weaponTableData = new WeaponTableData();

        TextAsset weaponConfigurationFile = Resources.Load("weapon", typeof(TextAsset)) as TextAsset;
        if (weaponConfigurationFile == null)
            Debug.LogError("player configuration not exists");
        Debug.Log("weapon:" + weaponConfigurationFile.text);

        JsonReader weaponConfigurationReader = new JsonReader(weaponConfigurationFile.text);
        weaponConfigurationReader.SkipNonMembers = true;
        weaponConfiguration = JsonMapper.ToObject<WeaponConfiguration>(weaponConfigurationReader);

        // Collects distinct weapon ids in order of first appearance, so weapons follows the
        // table's order and holds each id once.
        List<string> list = new List<string>();
        for (int i = 0; i < weaponTableData.rows.Length; i++)
        {
            WeaponTableData.WeaponTableDataRow row = weaponTableData.rows[i];
            if (!list.Contains(row.id))
            {
                list.Add(row.id);
            }
        }
        weapons = new UserWeapon[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            string id = list[i];
            // All rows of one id become a single weapon. Shared text and price fields come from
            // its first row, and each row supplies one level's stats at property[row.level]. The
            // levels must be 0 to rows-1 with no gaps or repeats: levels 0, 1, 2 fill a
            // three-entry array, a level of 3 there throws IndexOutOfRangeException, and a
            // repeated level leaves one entry null.
            WeaponConfiguration.Weapon w = new WeaponConfiguration.Weapon();
            List<WeaponTableData.WeaponTableDataRow> rows = new List<WeaponTableData.WeaponTableDataRow>();
            for (int j = 0; j < weaponTableData.rows.Length; j++)
            {
                if (weaponTableData.rows[j].id == id)
                {
                    rows.Add(weaponTableData.rows[j]);
                }
            }
            w.id = rows[0].id;
            w.name = rows[0].name;
            w.showName = rows[0].showName;
            w.description = rows[0].description;
            w.pricePerClip = rows[0].pricePerClip;
            w.buyClipCount = rows[0].buyClipCount;
            w.feature = rows[0].feature;
            w.property = new WeaponConfiguration.WeaponProperty[rows.Count];
            for (int j = 0; j < rows.Count; j++)
            {
                WeaponTableData.WeaponTableDataRow row = rows[j];
                WeaponConfiguration.WeaponProperty property = new WeaponConfiguration.WeaponProperty();
                property.acc = row.acc;
                property.ammo = row.ammo;
                property.cash = row.cash;
                property.damage = row.damage;
                property.fireRate = row.fireRate;
                property.gold = row.gold;
                property.reloadRate = row.reloadRate;
                property.unlockCash = row.unlockCash;
                property.unlockGold = row.unlockGold;
                property.unlockLevel = row.unlockLevel;
                property.Rdamage = row.Rdamage;
                property.RfireRate = row.RfireRate;
                property.RreloadRate = row.RreloadRate;
                property.Rammo = row.Rammo;
                property.Racc = row.Racc;
                w.property[row.level] = property;
            }
            weapons[i] = new UserWeapon(w, this);
        }

        // Restores the hands by id through the setters, which also save. If both saved ids name
        // the same weapon, the first match sets it as main and the second assignment takes the
        // swap path, so it ends up in the second hand with the main hand null.
        string mainHandWeaponId = playerConfiguration.leftWeapon.itemId;
        string secondHandWeaponId = playerConfiguration.rightWeapon.itemId;
        foreach (var w in weapons)
        {
            if (w.id == mainHandWeaponId)
            {
                mainWeapon = w;
            }
            if (w.id == secondHandWeaponId)
            {
                secondWeapon = w;
            }
        }

		TextAsset tipsPackFile = Resources.Load("tips", typeof(TextAsset)) as TextAsset;
		if (tipsPackFile == null)
			Debug.LogError("tips configuration not exists");

		// Split keeps a trailing empty element when the text ends with a newline, and that element
		// is dropped. "a\nb\n" gives three pieces but two tips, and an empty file gives zero tips.
		string[] tipstextlist = tipsPackFile.text.Split('\n');
		if (tipstextlist[tipstextlist.Length - 1].Length <= 0)
		{
			tips = new string[tipstextlist.Length - 1];
		}
		else
		{
			tips = new string[tipstextlist.Length];
		}
		for(int i=0;i<tips.Length;i++)
		{
			tips[i] = tipstextlist[i];
		}
		Debug.Log("tips:" + tips.Length);

        wordManager = new WordManager();

        dailyTaskController = new DailyTaskController(this);

        // The eight fail-recommend entries are filled by position from named items; this also
        // needs at least three bulletProofs and three gloves for index 2. Any other count only
        // logs an error and leaves the entries as parsed.
        if (weaponConfiguration.failRecommendItems.Length == 8)
        {
            weaponConfiguration.failRecommendItems[0].item = weaponConfiguration.headLargen;
            weaponConfiguration.failRecommendItems[1].item = weaponConfiguration.timeFreeze;
            weaponConfiguration.failRecommendItems[2].item = weaponConfiguration.zombieAttractTarget;
            weaponConfiguration.failRecommendItems[3].item = weaponConfiguration.burnGrenade;
            weaponConfiguration.failRecommendItems[4].item = weaponConfiguration.goldenClip;
            weaponConfiguration.failRecommendItems[5].item = weaponConfiguration.goldenBullet;
            weaponConfiguration.failRecommendItems[6].item = weaponConfiguration.bulletProofs[2] ;
            weaponConfiguration.failRecommendItems[7].item = weaponConfiguration.gloves[2];
        }
        else
        {
            Debug.LogError("FailRecommendItem num not 8:"+weaponConfiguration.failRecommendItems.Length);
        }
        // Runs the daily checks now that dailyTaskController exists; the ad-count check is not
        // part of them.
        checkTime();

        //在GA开源版本之前，MissionPrecess列表没有根据weaponID排序，旧玩家进度会错乱，新玩家进度正常
        //在GA开源版本之后，不会删除关卡，只会添加，并且按照weaponID排序没有变化
        //升级为level5之后，MissionPrecess列表根据weaponID排序已经稳定，所以只有归宿level5之前的旧玩家的进度需要手动修正
        //同时因为公共UNITY中添加了几个关卡，新玩家的关卡最大index已经变化
        if (playerConfiguration.versionCode < 5 && playerConfiguration.completeMissionsCount >= 2)
        {
            //现在的关卡数量
            bool[] newMissionProcess = new bool[staticMissionContent.missions.Length];
            // Saves with a code below 5 and at least two completed missions are remapped. Entries
            // 0 and 1 keep their place, every later entry moves up by five, and entries that would
            // land past the new array's end are dropped. With 10 saved flags and 20 missions, old
            // index 2 lands at 7 and old index 9 at 14.
            for (int i = 0; i < playerConfiguration.missionPrecess.Length; i++)
            {
                if (i < 2)
                {
                    newMissionProcess[i] = playerConfiguration.missionPrecess[i];
                }
                else//当GA的destroyer关卡添加时，weaponID排序的顺序正确，并且都排在tutorial之后，所以只需处理tutorial之外的关卡
                {
                    if (i + 5 < newMissionProcess.Length)
                        newMissionProcess[i + 5] = playerConfiguration.missionPrecess[i];
                }
            }

            //header-destroyer 7个设为通过
            for (int i = 2; i < 7; i++)
            {
                // Marks indexes 2 to 6 as completed, the slots left open by the shift above.
                newMissionProcess[i] = true;
            }
            playerConfiguration.missionPrecess = newMissionProcess;
        }

        // Saves below each threshold lose that data: below 6 the spinner items, below 14 the
        // mission info list. The checks for 8 and 9 clear that same list, so they change nothing
        // beyond the check for 14.
        if (playerConfiguration.versionCode < 6)
        {
            UnityEngine.Debug.Log("playerConfiguration.versionCode<6");
            playerConfiguration.spinnerItemList = null;
        }
        if (playerConfiguration.versionCode < 8)
        {
            UnityEngine.Debug.Log("playerConfiguration.versionCode<8");
            playerConfiguration.missionInfoList = null;
        }
        if (playerConfiguration.versionCode < 9)
        {
            UnityEngine.Debug.Log("playerConfiguration.versionCode<9");
            playerConfiguration.missionInfoList = null;
        }
        if (playerConfiguration.versionCode < 14)
        {
            UnityEngine.Debug.Log("playerConfiguration.versionCode<14");
            playerConfiguration.missionInfoList = null;
        }
        // Must run after the checks above, because it raises versionCode to the bundled file's
        // value. The new code is held only in memory until the next save().
        setNewVersion();
    }

    /// <summary>
    /// Parses the whole bundled player file only to read its versionCode; every other field of the
    /// parsed copy is dropped.
    /// </summary>
    private void setNewVersion()
    {
        TextAsset playerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
        if (playerConfigurationFile == null)
            Debug.LogError("player configuration not exists");
        JsonReader playerConfigurationReader = new JsonReader(playerConfigurationFile.text);
        playerConfigurationReader.SkipNonMembers = true;
        PlayerConfiguration playerConfigurationNew = JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
        playerConfiguration.versionCode = playerConfigurationNew.versionCode;
    }

    /// <summary>
    /// Writes both objects as JSON under their keys and then flushes PlayerPrefs to disk. An object
    /// that is null is skipped, so its previously stored text stays.
    /// </summary>
    public void save()
    {
        if (userPack != null)
        {
            string userPackString = JsonMapper.ToJson(userPack);
            PlayerPrefs.SetString(UserPackKey, userPackString);
            Debug.Log("userPackString:" + userPackString);
        }

        if (playerConfiguration != null)
        {
            string playerConfigurationString = JsonMapper.ToJson(playerConfiguration);
            PlayerPrefs.SetString(PlayerConfigurationKey, playerConfigurationString);
            Debug.Log("playerConfigurationString:" + playerConfigurationString);

            Debug.Log("SAVE IN KEY:" + PlayerPrefs.GetString(PlayerConfigurationKey));
        }

        PlayerPrefs.Save();
    }
    /// <summary>
    /// Wipes all PlayerPrefs keys, not only the two this class uses, then stores and parses both
    /// bundled defaults. Weapons, hands and missionPrecess sizing are not rebuilt here.
    /// </summary>
    public void reset()
    {
        Debug.LogError("RESET");
        PlayerPrefs.DeleteAll();

        TextAsset playerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
        if (playerConfigurationFile == null)
            Debug.LogError("weapon configuration not exists");

        string playerConfigurationString = playerConfigurationFile.text;
        PlayerPrefs.SetString(PlayerConfigurationKey, playerConfigurationString);
        JsonReader playerConfigurationReader = new JsonReader(playerConfigurationString);
        playerConfigurationReader.SkipNonMembers = true;
        playerConfiguration = JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);

        TextAsset userPackFile = Resources.Load("pack", typeof(TextAsset)) as TextAsset;
        if (userPackFile == null)
            Debug.LogError("pack not exists");
            
        string userPackString = userPackFile.text;
        PlayerPrefs.SetString(UserPackKey, userPackString);
        JsonReader userPackReader = new JsonReader(userPackString);
        userPackReader.SkipNonMembers = true;
        userPack = JsonMapper.ToObject<UserPack>(userPackReader);
    }


    /// <summary>
    /// Rewinds progress in place to tutorial state 15. It sets the left-hand id, clears the grenade
    /// and the first item slot, sets cash and gold, and marks the first two missions as not
    /// completed. It copies only versionCode from the bundled player file and replaces the pack
    /// with pack15, storing that pack text at once. It needs missionPrecess with at least two
    /// entries and itemSlots with at least one.
    /// </summary>
    public void reset15()
    {
        //Resource 400, gold80
        playerConfiguration.leftWeapon.itemId = "20001";
        playerConfiguration.grenade.itemId = string.Empty;
        playerConfiguration.itemSlots[0].itemId = string.Empty;
            
        playerConfiguration.cash = 400;
        playerConfiguration.gold = 80;
        playerConfiguration.tutorialsState = 15;
        playerConfiguration.missionPrecess[0] = false;
        playerConfiguration.missionPrecess[1] = false;
        TextAsset playerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
        if (playerConfigurationFile == null)
            Debug.LogError("weapon configuration not exists");

        JsonReader playerConfigurationReader = new JsonReader( playerConfigurationFile.text);
        playerConfigurationReader.SkipNonMembers = true;
        PlayerConfiguration playerConfigurationNew = JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
        playerConfiguration.versionCode = playerConfigurationNew.versionCode;
        
        //userPack
        TextAsset userPackFile = Resources.Load("pack15", typeof(TextAsset)) as TextAsset;
        if (userPackFile == null)
            Debug.LogError("pack not exists");

        string userPackString = userPackFile.text;
        PlayerPrefs.SetString(UserPackKey, userPackString);
        JsonReader userPackReader = new JsonReader(userPackString);
        userPackReader.SkipNonMembers = true;
        userPack = JsonMapper.ToObject<UserPack>(userPackReader);
    }

    /// <summary>
    /// Same as reset15 but for state 28: the first mission is marked completed, the second is not,
    /// and the pack comes from pack28.
    /// </summary>
    public void reset28()
    {
        //Resource 3464, gold 80
        playerConfiguration.leftWeapon.itemId = "20001";
        playerConfiguration.grenade.itemId = string.Empty;
        playerConfiguration.itemSlots[0].itemId = string.Empty;
        playerConfiguration.cash = 3464;
        playerConfiguration.gold = 80;
        playerConfiguration.tutorialsState = 28;
        playerConfiguration.missionPrecess[0] = true;
        playerConfiguration.missionPrecess[1] = false;
        TextAsset playerConfigurationFile = Resources.Load("player", typeof(TextAsset)) as TextAsset;
        if (playerConfigurationFile == null)
            Debug.LogError("weapon configuration not exists");

        JsonReader playerConfigurationReader = new JsonReader( playerConfigurationFile.text);
        playerConfigurationReader.SkipNonMembers = true;
        PlayerConfiguration playerConfigurationNew = JsonMapper.ToObject<PlayerConfiguration>(playerConfigurationReader);
        playerConfiguration.versionCode = playerConfigurationNew.versionCode;
        

        //userPack
        TextAsset userPackFile = Resources.Load("pack28", typeof(TextAsset)) as TextAsset;
        if (userPackFile == null)
            Debug.LogError("pack not exists");

        string userPackString = userPackFile.text;
        PlayerPrefs.SetString(UserPackKey, userPackString);
        JsonReader userPackReader = new JsonReader(userPackString);
        userPackReader.SkipNonMembers = true;
        userPack = JsonMapper.ToObject<UserPack>(userPackReader);
    }
    
    /// <summary>
    /// Builds a fresh instance from PlayerPrefs and makes it the singleton. While that constructor
    /// runs, GetInstance() still returns the old instance. Any reference kept to the old object,
    /// this one included, keeps seeing the old data.
    /// </summary>
    public void refreshGameSetting()
    {
        mGameSetting = new GameSetting();
    }

    /// <summary>
    /// Linear search that returns the first entry with this id, or null. The returned object is the
    /// one held in the pack, so changing it changes the pack.
    /// </summary>
    public UserPack.PackItem GetPackItem(string id)
    {
        foreach (UserPack.PackItem item in userPack.pack)
        {
            if (item.id == id)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Appends without checking for an existing entry with the same id, so callers look one up
    /// first. The array is rebuilt one element longer and saved at once.
    /// </summary>
    public void addPackItem(UserPack.PackItem item)
    {
        System.Collections.ArrayList collection = new System.Collections.ArrayList(userPack.pack);

        collection.Add(item);
        userPack.pack = (UserPack.PackItem[])collection.ToArray(typeof(UserPack.PackItem));
        Debug.Log("addPackItem:" + userPack.pack.Length + " item:" + item.id);
        save();
    }

    /// <summary>
    /// Returns the count of the first matching entry, or 0 when the id is absent.
    /// </summary>
    public int getPackItemNum(string id)
    {
        foreach (UserPack.PackItem item in userPack.pack)
        {
            if (item.id == id)
            {
                return item.num;
            }
        }
        return 0;
    }

    /// <summary>
    /// Both lookups return the first weapon that matches, or null.
    /// </summary>
    public UserWeapon weaponWithName(string name)
    {
        foreach (UserWeapon w in weapons)
        {
            if (w.name == name)
                return w;
        }
        return null;
    }
    public UserWeapon weaponWithId(string id)
    {
        foreach (UserWeapon w in weapons)
        {
            if (w.id == id)
                return w;
        }
        return null;
    }

    /// <summary>
    /// The price is deducted before addPackItem, whose save() then persists both the deduction and
    /// the new entry.
    /// </summary>
    public bool buyCharacter(WeaponConfiguration.ShopItem item)
    {
        if (playerConfiguration.resource >= item.resource)
        {
            playerConfiguration.resource -= item.resource;
            addPackItem(new UserPack.PackItem(item.id, 1, 0));
            ThirdPartUtil.CountlyEvent("BUY_ITEM", item.name, playerConfiguration.completeMissionsCount.ToString());
            return true;
        }
        return false; 
    }

    /// <summary>
    /// Fills the slot that matches the item's runtime type. An item of none of the four types
    /// changes nothing but is still saved.
    /// </summary>
    public void equipCharacter(WeaponConfiguration.ShopItem item)
    {
        if (item is WeaponConfiguration.BulletProof)
        {
            playerConfiguration.bulletProof.itemId = item.id;
        }

        if (item is WeaponConfiguration.Glove)
        {
            playerConfiguration.glove.itemId = item.id;
        }

        if (item is WeaponConfiguration.GoldenClip)
        {
            playerConfiguration.goldenClip.itemId = item.id;
        }

        if (item is WeaponConfiguration.GoldenBullet)
        {
            playerConfiguration.goldenBullet.itemId = item.id;
        }
        save();
    }

    /// <summary>
    /// Same dispatch as equipCharacter, but a slot is filled only when its id is null or empty; an
    /// item already worn there is kept.
    /// </summary>
    public void tryEquipCharacter(WeaponConfiguration.ShopItem item)
    {
        if (item is WeaponConfiguration.BulletProof)
        {
            if (playerConfiguration.bulletProof.itemId == null || playerConfiguration.bulletProof.itemId.Length <= 0)
                playerConfiguration.bulletProof.itemId = item.id;
        }

        if (item is WeaponConfiguration.Glove)
        {
            if (playerConfiguration.glove.itemId == null || playerConfiguration.glove.itemId.Length <= 0)
                playerConfiguration.glove.itemId = item.id;
        }
        if (item is WeaponConfiguration.GoldenClip)
        {
            if (playerConfiguration.goldenClip.itemId == null || playerConfiguration.goldenClip.itemId.Length <= 0)
                playerConfiguration.goldenClip.itemId = item.id;
        }

        if (item is WeaponConfiguration.GoldenBullet)
        {
            if (playerConfiguration.goldenBullet.itemId == null || playerConfiguration.goldenBullet.itemId.Length <= 0)
                playerConfiguration.goldenBullet.itemId = item.id;
        }
        save();
    }

    /// <summary>
    /// For example, buying 3 with a unit price R deducts 3R. A missing entry is first added with
    /// num 0, which saves, and then raised to 3 through the same reference before the second save.
    /// </summary>
    public bool buyItems(WeaponConfiguration.ShopItem item, int num)
    {
        if (playerConfiguration.resource >= item.resource * num)
        {
            playerConfiguration.resource -= item.resource * num;
            UserPack.PackItem pi = GetPackItem(item.id);
            if (pi == null)
            {
                pi = new UserPack.PackItem();
                pi.id = item.id;
                pi.num = 0;
                pi.level = 0;
                addPackItem(pi);
            }
            pi.num += num;
            ThirdPartUtil.CountlyEvent("BUY_ITEM", item.name, playerConfiguration.completeMissionsCount.ToString());
            save();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same add path as buyItems, without the cost check or analytics.
    /// </summary>
    public void rewardItems(WeaponConfiguration.ShopItem item, int num)
    {
        UserPack.PackItem pi = GetPackItem(item.id);
        if (pi == null)
        {
            pi = new UserPack.PackItem();
            pi.id = item.id;
            pi.num = 0;
            pi.level = 0;
            addPackItem(pi);
        }
        pi.num += num;
        save();
    }

    /// <summary>
    /// The right-weapon slot is matched by reference. Unlocking it also turns on the switch-button
    /// helper flag.
    /// </summary>
    public bool unlockSlot(PlayerConfiguration.EquipSlot slot)
    {
        if (playerConfiguration.resource >=slot.resource)
        {
            playerConfiguration.resource -= slot.resource;
            slot.unlockState = 1;
            if (slot == playerConfiguration.rightWeapon)
            {
                playerConfiguration.shouldShowSwitchBtnHelper = true;
            }
            save();
            ThirdPartUtil.CountlyEvent("UNLOCK_SLOT");
            return true;
        }
        return false;
    }

    /// <summary>
    /// The item moves rather than swaps. With slots [A, B, ""], equipping B at index 0 clears slot
    /// 1, puts B in slot 0, and A is no longer equipped anywhere. Equipping an empty-id item clears
    /// the slot and removes the old id from every slot. Only the upper bound of index is checked,
    /// so it must not be negative.
    /// </summary>
    public void equipItem(WeaponConfiguration.ShopItem item, int index)
    {
        if (index >= playerConfiguration.itemSlots.Length)
            return;
        string lastId = playerConfiguration.itemSlots[index].itemId;
        if (lastId == item.id)
            return;

        if (item.id.Length > 0)
        {
            for (int i = 0; i < playerConfiguration.itemSlots.Length; i++)
            {
                if (playerConfiguration.itemSlots[i].itemId == item.id)
                    playerConfiguration.itemSlots[i].itemId = string.Empty;
            }
        }

        playerConfiguration.itemSlots[index].itemId = item.id;


        if (lastId != null && lastId.Length > 0)
        {
            for (int i = 0; i < playerConfiguration.itemSlots.Length; i++)
            {
                if (playerConfiguration.itemSlots[i].itemId == lastId)
                    playerConfiguration.itemSlots[i].itemId = string.Empty;
            }
        }
        save();
    }

    public void equipGrenade(WeaponConfiguration.ShopItem item)
    {
        playerConfiguration.grenade.itemId = item.id;
        save();
    }

    public WeaponConfiguration.BulletProof bulletProofWithId(string id)
    {
        foreach (WeaponConfiguration.BulletProof item in weaponConfiguration.bulletProofs)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public WeaponConfiguration.Glove gloveWithId(string id)
    {
        foreach (WeaponConfiguration.Glove item in weaponConfiguration.gloves)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Only these seven consumables are searched, in this order. Gloves, bulletProofs and the
    /// golden items return null.
    /// </summary>
    public WeaponConfiguration.ShopItem GetItemWithId(string id)
    {
        if (id == weaponConfiguration.normalGrenade.id)
        {
            return weaponConfiguration.normalGrenade;
        }
        if (id == weaponConfiguration.highGrenade.id)
        {
            return weaponConfiguration.highGrenade;
        }
        if (id == weaponConfiguration.burnGrenade.id)
        {
            return weaponConfiguration.burnGrenade;
        }
        if (id == weaponConfiguration.healthRecover.id)
        {
            return weaponConfiguration.healthRecover;
        }
        if (id == weaponConfiguration.headLargen.id)
        {
            return weaponConfiguration.headLargen;
        }
        if (id == weaponConfiguration.timeFreeze.id)
        {
            return weaponConfiguration.timeFreeze;
        }
        if (id == weaponConfiguration.zombieAttractTarget.id)
        {
            return weaponConfiguration.zombieAttractTarget;
        }
        
        return null;
    }
    /// <summary>
    /// The mission is found by comparing with ==. A first completion sets its flag; each repeat
    /// raises additionCompleteMissionCount instead. Saved mission info with the same index is
    /// removed. The session counter and daily task record are updated even when no mission matches.
    /// </summary>
    public void completeMission(StaticMissionContent.Mission mission)
    {
        for (int i = 0; i < staticMissionContent.missions.Length; i++)
        {
            if (staticMissionContent.missions[i] == mission)
            {
                if (playerConfiguration.missionPrecess == null)
                {
                    playerConfiguration.missionPrecess = new bool[staticMissionContent.missions.Length];
                }

                if (playerConfiguration.missionPrecess[i] == false)
                {
                    playerConfiguration.missionPrecess[i] = true;
                }
                else
                {
                    playerConfiguration.additionCompleteMissionCount++;
                }

                if(GetInstance().playerConfiguration.missionInfoList==null)
                {
                    GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
                }
                List<PlayerConfiguration.MissionInfo> list = new List<PlayerConfiguration.MissionInfo>(GetInstance().playerConfiguration.missionInfoList);
                for (int j = 0; j < GetInstance().playerConfiguration.missionInfoList.Length; j++)
                {
                    PlayerConfiguration.MissionInfo info = GetInstance().playerConfiguration.missionInfoList[j];
                    if(info.index == i)
                    {
                        list.Remove(info);
                    }
                } 
                GetInstance().playerConfiguration.missionInfoList = list.ToArray(); 
            }
        }

        completeMissionThisSession++;

        GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPLETEMISSION);

        save();
    }

    /// <summary>
    /// True only when the list of new-weapon ids has at least one entry.
    /// </summary>
    public bool hasNewWeapon()
    {
        if (playerConfiguration.newWeapons == null || playerConfiguration.newWeapons.Length <= 0)
        {
            return false;
        }
        return true;
    }

    public bool isNewWeapon(UserWeapon weapon)
    {
        if (playerConfiguration.newWeapons == null)
        {
            return false;
        }

        for (int i = 0; i < playerConfiguration.newWeapons.Length; i++)
        {
            if (weapon.id == playerConfiguration.newWeapons[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For example, going from level 3 to 5 collects weapons with unlockLevel 4 or 5 that are not
    /// yet flagged new and have no pack count. Their ids are appended after any existing ones, and
    /// the first collected weapon, in weapons order, is returned. It returns null when the level
    /// did not rise or nothing qualifies.
    /// </summary>
    public UserWeapon checkNewWeapon(int oldLevel, int newLevel)
    {
        if (newLevel <= oldLevel)
        {
            return null;
        }

        List<UserWeapon> newWeapons = new List<UserWeapon>();

        foreach (UserWeapon w in weapons)
        {
            if (w.unlockLevel > oldLevel && w.unlockLevel <= newLevel && !isNewWeapon(w) && GetInstance().getPackItemNum(w.id) <= 0)
            {
                newWeapons.Add(w);
            }
        }

        if (newWeapons.Count > 0)
        {
            int length = 0;
            if (playerConfiguration.newWeapons != null)
            {
                length = playerConfiguration.newWeapons.Length;
            }

            string[] newString = new string[length + newWeapons.Count];
            int startIndex = 0;
            if (playerConfiguration.newWeapons != null)
            {
                playerConfiguration.newWeapons.CopyTo(newString, 0);
                startIndex = playerConfiguration.newWeapons.Length;
            }
            foreach (UserWeapon w in newWeapons)
            {
                newString[startIndex++] = w.id;
            }
            playerConfiguration.newWeapons = newString;

            save();
            return newWeapons[0];
        }

        return null;
    }

    /// <summary>
    /// List.Remove drops only the first matching id. A missing id leaves the list as it was, but it
    /// is still saved.
    /// </summary>
    public void setNotNewWeapon(UserWeapon weapon)
    {
        if (playerConfiguration.newWeapons != null)
        {
            List<string> newStrings = new List<string>(playerConfiguration.newWeapons);
            newStrings.Remove(weapon.id);
            playerConfiguration.newWeapons = newStrings.ToArray();

            save();
        }
    }

    /// <summary>
    /// Ticks are 100-nanosecond units, so dividing by 10,000,000 and then by 60, 60 and 24 gives
    /// whole days since year 1. Because the ticks are local, 23:59 and 00:01 the next day give days
    /// that differ by 1. lastUpdateSpinTime must hold a valid tick string, or long.Parse throws.
    /// </summary>
    public void checkSpinnerTime()
    {
        long last = long.Parse(playerConfiguration.lastUpdateSpinTime) / 10000000 / 60 / 60 / 24;
        long today = System.DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;

        if (today > last)
        {
            UnityEngine.Debug.Log("today:" + today);
            
            playerConfiguration.lastUpdateSpinTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();


            // On a new day the free shuffle count is capped at 99, and the spinner items are
            // cleared.
            if (playerConfiguration.freeShuffleCount > 99)
            {
                playerConfiguration.freeShuffleCount = 99;
            }

            playerConfiguration.spinnerItemList = null;
        }
    }

    public void checkSpecialOffTime()
    {
        // The offer is renewed on a new local day, or when its duration is not positive. Unity's
        // int Random.Range excludes the upper bound, so the duration is 60 to 119 and the index is
        // 0 or 1. None of this is saved here.
        if (playerConfiguration.completeMissionsCount >= specialOffShowedAfterMissionCount)
        {
            long last = long.Parse(playerConfiguration.specialOffStartTime) / 10000000 / 60 / 60 / 24;
            long today = System.DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
            if (today > last || playerConfiguration.specialOffDurationMin <= 0)
            {
                playerConfiguration.specialOffDurationMin = UnityEngine.Random.Range(60, 120);
				playerConfiguration.specialOffStartTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();

                playerConfiguration.specialOffIndex = UnityEngine.Random.Range(0, 2);
                needPopupSpecialOff = true;
            }
        }
    }

    /// <summary>
    /// Uses the same whole-day comparison as checkSpinnerTime; lastVungleTime must be a valid tick
    /// string.
    /// </summary>
    public void checkVungleTime()
    {
        long last = long.Parse(playerConfiguration.lastVungleTime) / 10000000 / 60 / 60 / 24;
        long today = System.DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
        if (today > last)
        {
            // A new day restarts the day's ad count.
            playerConfiguration.vungleTimes = 0;
            playerConfiguration.lastVungleTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();
        }
    } 

    /// <summary>
    /// True while the day's count is at most 5 and the player has never paid through
    /// purchaseResource.
    /// </summary>
    public bool canShowVungle()
    {
        bool canshow = (playerConfiguration.vungleTimes <= 5 && !playerConfiguration.isRMBPlayer);
        UnityEngine.Debug.Log("canShowVungle:" + canshow);
        return canshow;
    }
    
    /// <summary>
    /// The price is taken from the weapon and deducted only when it is affordable. The weapon named
    /// electricSaw is refilled through the oil counter by buyAmmoCount instead of addAmmo. A null
    /// weapon returns false.
    /// </summary>
    public bool buyAmmo(UserWeapon weapon)
    {
        if (weapon != null)
        {
			Resource needResource = weapon.buyAmmoResource();
            Debug.Log("buyAmmo:" + needResource.cash + " " + playerConfiguration.resource.cash);

            if (playerConfiguration.resource >= needResource)
            {
                playerConfiguration.resource -= needResource;
                if (weapon.name != "electricSaw")
                {
                    weapon.addAmmo();
                }
                else
                {
                    playerConfiguration.oil += weapon.buyAmmoCount;
                }

                GetInstance().save();
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }

    }

	/// <summary>
	/// Unlike addGold and addResource, this does not call save(), so the change is stored only when
	/// something else saves.
	/// </summary>
	public void addCash(int cash)
	{
		playerConfiguration.resource +=new Resource(0,cash);
	}

	/// <summary>
	/// Gold goes in the first Resource constructor argument; addCash uses the second.
	/// </summary>
	public void addGold(int gold)
	{
        playerConfiguration.resource += new Resource(gold, 0);
        save();
	}

    public void addResource(Resource r)
    {
        playerConfiguration.resource += r;
        save();
    }

    /// <summary>
    /// Grants 3 of each of seven consumables, one of the first glove, and 40 gold. Each rewardItems
    /// call and addGold saves separately.
    /// </summary>
    public void addFirstPurchaseBonus()
    {
        rewardItems(GetInstance().weaponConfiguration.normalGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.highGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.burnGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.healthRecover, 3);
        rewardItems(GetInstance().weaponConfiguration.timeFreeze, 3);
        rewardItems(GetInstance().weaponConfiguration.headLargen, 3);
        rewardItems(GetInstance().weaponConfiguration.zombieAttractTarget, 3);
        rewardItems(GetInstance().weaponConfiguration.gloves[0], 1);
        addGold(40);
    }

    /// <summary>
    /// A state of exactly 48 still counts as in the tutorial.
    /// </summary>
    public bool isTutorialsOver
    {
        get
        {
            return playerConfiguration.tutorialsState > 48;
        }
    }

    /// <summary>
    /// The bonus check must come before isRMBPlayer is set; otherwise the bonus would never be
    /// granted. It is granted only on the first purchase.
    /// </summary>
    public void purchaseResource(Resource r)
    {
        if (!playerConfiguration.isRMBPlayer)
        {
            addFirstPurchaseBonus();
        }
        playerConfiguration.isRMBPlayer = true;
        playerConfiguration.resource += r;
        save();
    }

    /// <summary>
    /// The remote value "1" turns the cutoff on and caches 1. "ERROR" reuses the cached value.
    /// Anything else, including null, caches 0 and returns false. Any exception also returns false.
    /// </summary>
    public bool isCutOff
    {
        get
        {
            try
            {
                if (FTAdSetting.cutoff != null && FTAdSetting.cutoff == "ERROR")
                {
                    bool cutOff = PlayerPrefs.GetInt("cutoff") == 1;
                    return cutOff;
                }
                else if (FTAdSetting.cutoff != null && FTAdSetting.cutoff == "1")
                {
                    PlayerPrefs.SetInt("cutoff", 1);
                    return true;
                }
                else
                {
                    PlayerPrefs.SetInt("cutoff", 0);
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Called at the end of the constructor; the daily ad-count check runs separately in
    /// checkVungleTime.
    /// </summary>
    public void checkTime()
    {
            checkSpinnerTime();
            checkSpecialOffTime();
            dailyTaskController.checkTime();
    }

    public void OnPaySuccess(string sku)
    {
        WeaponConfiguration.Payment payment = null;
        // The last match wins. The special-offer list is scanned after the regular one, so its
        // entry overrides a shared sku, and only it records the purchase time.
        foreach (WeaponConfiguration.Payment p in GetInstance().weaponConfiguration.payments )
        {
            if (sku == p.sku)
            {
                payment = p;
            }
        }

        foreach (WeaponConfiguration.Payment p in GetInstance().weaponConfiguration.specialOffPayments)
        {
            if (sku == p.sku)
            {
                payment = p;
                GetInstance().playerConfiguration.lastSpecialOffBuyTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();
            }
        }

        if (payment != null)
        {
            // Read before purchaseResource sets isRMBPlayer, so the first-pay event fires only
            // once.
            if (!GetInstance().playerConfiguration.isRMBPlayer)
            {
                ThirdPartUtil.CountlyEvent("IAP_FIRST_PAY", "LEVEL", GetInstance().playerConfiguration.completeMissionsCount.ToString());
            }

            // With the cutoff on, the resource is scaled by 1 plus cutOffRate; a rate of 0.5 gives
            // 1.5 times the amount.
            double chanage = 1;
            if (isCutOff)
            {
                chanage = 1 + payment.cutOffRate;
            }
            Resource temp = payment.resource * chanage;

            GetInstance().purchaseResource(temp);
            GetInstance().save();

            // dollar is in cents. 499 becomes "4.99" for AdxEvent and 4.99 for the IAP event. The
            // string needs at least two digits for the Insert index.
            string price = payment.dollar.ToString();

            price = price.Insert(price.Length - 2, ".");
            ThirdPartUtil.AdxEvent(price);
            ThirdPartUtil.CountlyEvent("IAP", (double)(payment.dollar / 100d));
            ThirdPartUtil.CountlyEvent("IAP_PAY_SUCCESS", "LEVEL", GetInstance().playerConfiguration.completeMissionsCount.ToString());
            ThirdPartUtil.CountlyEvent("IAP_PAY_SUCCESS", "TYPE", payment.sku);
        }
        else
        {
            Debug.Log("Has no payment found");
        }
    }

    /// <summary>
    /// True unless the ads-removal purchase is recorded in FTAdSetting.
    /// </summary>
    public bool canShowAds
    {
        get
        {
            return !FTAdSetting.adsRemovePurchased;
        }
    }

    /// <summary>
    /// Created on the first read and then reused for the life of this instance.
    /// </summary>
    public LevelupAwardConfiguration levelupAwardConfiguration
    {
        get
        {
            if (_levelupAwardConfiguration == null)
            {
                _levelupAwardConfiguration = new LevelupAwardConfiguration();
            }
            return _levelupAwardConfiguration;
        }
    }
}
