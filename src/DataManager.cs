/*
 * Stores the player's profile in PlayerPrefs by binary-serializing an object and Base64-encoding
 * the bytes under one key; loading reverses those steps. SetUserData writes the profile held by
 * UserDataManager, and GetUserData reads it back into the public userData field, or sets null when
 * nothing is saved. The byte-array helpers serialize the same way but skip Base64.
 */
using UnityEngine;
using System.IO;
using System.IO.Compression;
using System;
using System.Runtime.Serialization.Formatters.Binary;



public class DataManager : MonoSingleton<DataManager>
{
    private const string _userDataName = "USER_DATA";
    public UserInfo userData;

    private const string _BestScoreName = "BESTSCORE";
    private const string _AccumulateScoreName = "ACCUMULATESCORE";
    private const string _CashName = "CASH";
    private const string _SkinCountName = "SKINCOUNT";
    private const string _NewApplyScoreName = "NEWAPPLYSCORE";
    private const string _NoADsName = "NOADS";
    private const string _SoundName = "SOUND";
    private const string _NewMarkName = "NEWMARK";
    private const string _SkinPageDataName = "SKINPAGEDATA";
    private const string _SelectPageName = "SELECTPAGE";

    /// <summary>
    /// Base64 is used because PlayerPrefs holds strings, not raw bytes; LoadData reverses this
    /// encoding.
    /// </summary>
    public static string SaveData(System.Object data)   //byte를 string으로 변환
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        MemoryStream mStream = new MemoryStream();

        bFormatter.Serialize(mStream, data);

        return Convert.ToBase64String(mStream.GetBuffer());
    }

    public static byte[] GetByteData(System.Object data)
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        MemoryStream mStream = new MemoryStream();

        bFormatter.Serialize(mStream, data);

        return mStream.GetBuffer();

    }

    /// <summary>
    /// Only text made by SaveData can be read back, and the caller must cast the returned object to
    /// the type that was saved.
    /// </summary>
    public static System.Object LoadData(string data)  //데이터를 string을 byte로 변환후 다시 보낸다
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        MemoryStream mStream = new MemoryStream(Convert.FromBase64String(data));

        return bFormatter.Deserialize(mStream);

    }

    public static System.Object LoadByteData(byte[] data)
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        MemoryStream mStream = new MemoryStream(data);

        return bFormatter.Deserialize(mStream);
    }



    public UserInfo GetUserData()
    {
        if (PlayerPrefs.HasKey(_userDataName))
        {
            // A non-Base64 string throws in FromBase64String, and a stored object of another type
            // throws at this cast.
            userData = (UserInfo)LoadData(PlayerPrefs.GetString(_userDataName));
        }
        else
        {
            userData = null;
        }

        return userData;
    }
    public void SetUserData()    //셋팅
    {
        // The profile saved here is UserDataManager's copy, not this class's userData field, which
        // only GetUserData updates.
        PlayerPrefs.SetString(_userDataName, SaveData(MonoSingleton<UserDataManager>.instance.userInfo));

    }

    public void UserDataReset()  //Reset
    {
        // Only the profile key is removed, so other PlayerPrefs entries survive, unlike
        // DataDeleteAll.
        PlayerPrefs.DeleteKey(_userDataName);
    }

    public void DataDeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
