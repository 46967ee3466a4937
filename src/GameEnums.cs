// The game's shared enums. Only the members the scripts name are listed; where a value is cast
// to int (grid size, list index, clip index) the number is given explicitly.

/// <summary>
/// Stage grid. The value is the grid side N, so T3X3 is 3 and the next stage is the value + 1.
/// </summary>
public enum BUNDLE_TYPE
{
    NONE = 0,
    T3X3 = 3,
    T4X4 = 4,
    T5X5 = 5,
    T6X6 = 6,
    T7X7 = 7,
}

/// <summary>
/// Skin store page. The value is the page index in the save data and in the store's page list;
/// page name texts are 10 + value.
/// </summary>
public enum PLANET_PAGE
{
    SOLAR = 0,
    FOOD = 1,
    HERO = 2,
    P_NONE,
}

/// <summary>
/// Index into GameTextData._LTexts. The third language has no column of its own, so
/// TableDataLoder fills its slot from the eng column.
/// </summary>
public enum LANGUAGE
{
    ENG = 0,
    KOR = 1,
    JPN = 2,
}

/// <summary>
/// What UserDataManager.SaveUserData changes.
/// </summary>
public enum SAVEDATA_TYPE
{
    ACC_SCORE,
    BEST_SCORE,
    COIN,
    ACHIEVEMENT,
    LANGUAGE,
    PLAY_COUNT,
    SOUND,
    NEW,
    ADS,
    SKIN_PAGE,
    SKIN_ITEM,
    SKIN_SELECT,
}

/// <summary>
/// UIManager screens.
/// </summary>
public enum PAGE
{
    P_MAIN,
    P_GAME,
    P_SKIN,
}

/// <summary>
/// What the Android back key acts on (AndroidEscape).
/// </summary>
public enum CurrentPage
{
    NONE,
    MAINMENU,
    INGAME,
    INGAME_PAUSE,
    SKINSTROE,
    EXIT_POPUP,
    OPTION_POPUP,
    PAUSE_POPUP,
}

/// <summary>
/// Tall screen layouts UIManager shifts its UI for.
/// </summary>
public enum DeviceType
{
    NONE,
    IPHONE_X,
    GALAXY_8_9,
}

/// <summary>
/// Index into SoundManager._UnityClip.
/// </summary>
public enum UNITYCLIP
{
    EFF_MISSILE_RIGHT = 0,
    EFF_MISSILE_WRONG = 1,
    EFF_RENEWSCORE = 2,
}

/// <summary>
/// Effects played through the sound pool (SoundManager maps each to its loaded sound id).
/// </summary>
public enum COMMONCLIP
{
    EFF_BUTTON_COMMON,
    EFF_BUTTON_RIGHT,
    EFF_BUTTON_WRONG,
    EFF_BROKEN_BLOCK,
    EFF_BROKEN_USER,
    EFF_GAMEOVER,
    EFF_GAMESTART,
}

/// <summary>
/// Index into SoundManager._BGMClip.
/// </summary>
public enum BGMCLIP
{
    BGM = 0,
}

/// <summary>
/// Achievement slot in UserInfo.AchievementCheckerList; slot N is unlocked with the id
/// "ACHIEVEMENT_ID_NN". Slots 9 to 11 belong to the skin store and have no member here.
/// </summary>
public enum IMPACHIVEMENT
{
    SCORE_500 = 0,
    SCORE_1500 = 1,
    SCORE_3000 = 2,
    BUNDLE_4X4 = 3,
    BUNDLE_5X5 = 4,
    BUNDLE_7X7 = 5,
}

/// <summary>
/// Launcher lane of a missile or cube: the cell index row * 8 + column (0 to 63). The code only
/// casts it to and from int.
/// </summary>
public enum CUBE_TYPE
{
}

/// <summary>
/// Pad tile index: row * 8 + column (0 to 63). The code only casts it to int.
/// </summary>
public enum INDEX_NUM
{
}

/// <summary>
/// Planet of a store item (PlanetItem); no member is named by the code.
/// </summary>
public enum PLANET
{
}

/// <summary>
/// Missile skin (ControllManager.skinType); no member is named by the code.
/// </summary>
public enum BULLET_SKIN
{
}
