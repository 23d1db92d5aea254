/*
 * Runs the level selection screen: it unlocks level buttons from saved progress, and on a press it
 * tries a rewarded ad through AdsManager before loading the level. PlayerPrefs "Active_Levels"
 * counts unlocked levels and "Selected_Level" stores the choice; both default to 1. If no ad has
 * started one second after the press, Update loads the level itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

    [Header("GameReferences")]
    [Space(5)]
    public AudioClip _click;
    public GameObject[] levelButtons;  
    public GameObject[] locks; 

    [HideInInspector]
    public int _levelNum;
    [HideInInspector]
    public bool _islevelClick;
    public static LevelManager Static;
    float _timer;
    // Use this for initialization
    void Start () {
        _timer = 0;
        _islevelClick = false;
        Static = this;
        if (!PlayerPrefs.HasKey("Selected_Level"))
        {
            PlayerPrefs.SetInt("Selected_Level", 1);
        }
        if (!PlayerPrefs.HasKey("Active_Levels"))
        {
            PlayerPrefs.SetInt("Active_Levels", 1);
        }
        levelLockHandler();
    }

    /// <summary>
    /// Button i is unlocked when i &lt; Active_Levels. For example, 3 unlocks indices 0–2 and locks
    /// the rest. locks must be at least as long as levelButtons.
    /// </summary>
    void levelLockHandler()
    {
        for (int i = 0; i < levelButtons.Length; i++)
        {
            if (i < PlayerPrefs.GetInt("Active_Levels"))
            {
                levelButtons[i].GetComponent<tk2dButton>().enabled = true;
                locks[i].SetActive(false);
            }
            else
            {
                locks[i].SetActive(true);
                levelButtons[i].GetComponent<tk2dButton>().enabled = false;
            }
        }
    }

    void firstLevelLoad(int num)
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);
        PlayerPrefs.SetInt("Selected_Level", num);
        SceneManager.LoadScene("Scene-" + num, LoadSceneMode.Single);
    }

    public void levelButton(int num)
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);        
        _levelNum = num;
        _islevelClick = true;        
        AdsManager._adsManager.showUnityRewarded();
    }

    void Update()
    {
        Debug.Log("Status is: " + AdsManager._adsManager.isAdLoaded);
        if (_islevelClick)
        {
            _timer += Time.deltaTime;
            // The one-second wait gives an ad time to start. Once isAdLoaded is true, the level
            // loads only from AdsManager callbacks. Otherwise any ready ad is shown and the level
            // loads at once.
            if (_timer >= 1 && AdsManager._adsManager.isAdLoaded == false)            {
                AdsManager._adsManager.showUnityAd();
                PlayerPrefs.SetInt("Selected_Level", _levelNum);
                SceneManager.LoadScene("Scene-"+_levelNum);
                _islevelClick = false;
                _timer = 0;
            }

            
        }        
    }

}
