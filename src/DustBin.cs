/*
 * Receives "Waste" objects dropped into the bin's trigger, animates them in, counts them, and
 * advances the level once the count reaches the scene's target. Each hit disables the item's
 * collider and Drag, and shows the particle child at index 1 for its duration. It moves and spins
 * the item toward "front" and hides it after 2.5s. nextScene checks _count against 7 (Scene-1, 3,
 * 4) or 8 (others) and then runs that scene's next step. Static lets Scene_2 and WashScript call
 * nextSceneParams and dustBinHide and read _click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DustBin : MonoBehaviour
{
    public AudioClip _click, inDustBin;
    /// <summary>
    /// Value written to the "Active_Levels" preference when this level completes; see
    /// nextSceneParams.
    /// </summary>
    public int _sceneIndex;
    /// <summary>
    /// Assigned in Start, so it is null until a DustBin has started, and the last one to start is
    /// the one exposed.
    /// </summary>
    public static DustBin Static;

    private int _count;
    private Scene _scene;
    private void Start()
    {
        Static = this;
        _count = 0;
        _scene = SceneManager.GetActiveScene();
    }

    private void Update()
    {

    }
    private void OnTriggerEnter(Collider target)
    {
        if (target.gameObject.tag.Equals("Waste"))
        {
            GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(inDustBin);
            // Disabling the collider first keeps the same item from entering again and being
            // counted twice.
            target.gameObject.GetComponent<BoxCollider>().enabled = false;
            _count++;
            if (target.GetComponent<Drag>() != null)
            {
                Destroy(target.GetComponent<Drag>());
            }
            // Child 1 is expected to hold a ParticleSystem; it is turned off again by makeFalse
            // once one particle duration has passed.
            transform.GetChild(1).gameObject.SetActive(true);
            Invoke("makeFalse", transform.GetChild(1).GetComponent<ParticleSystem>().duration);
            iTween.MoveTo(target.gameObject,iTween.Hash("position",GameObject.Find("front").transform.position
            ,"time", 1.5f,"easetype", iTween.EaseType.linear,"islocal", true));

            iTween.RotateBy(target.gameObject,iTween.Hash("z",6,"time",2f,"easetype",iTween.EaseType.easeInOutSine,"islocal",true));
            // 2.5s outlasts both the 1.5s move and the 2s spin, so the item is sent behind only
            // after its animation ends.
            StartCoroutine(itemHide(target.gameObject));
            // nextScene runs on every hit but acts only on an exact match. For example, in Scene-1
            // the seventh waste item makes _count 7 and completes that step.
            if (_scene.name.Equals("Scene-1")|| _scene.name.Equals("Scene-3") || _scene.name.Equals("Scene-4"))
            {
                GameObject.Find("hand").GetComponent<SpriteRenderer>().sortingOrder = -1;
                nextScene(7);
            }
            else if (_scene.name.Equals("Scene-2") || _scene.name.Equals("Scene-5"))
            {
                GameObject.Find("handDust").GetComponent<SpriteRenderer>().sortingOrder = -1;
                nextScene(8);
            }
            else {
                GameObject.Find("hand").GetComponent<SpriteRenderer>().sortingOrder = -1;
                nextScene(8);
            }
        }
    }
    IEnumerator itemHide(GameObject item) {
        yield return new WaitForSeconds(2.5f);
        item.GetComponent<SpriteRenderer>().sortingOrder = -1;
    }
    void makeFalse() {
        transform.GetChild(1).gameObject.SetActive(false);
    }
    void nextScene(int count)
    {
        // Equals demands an exact count, so items beyond the target change nothing.
        if (_count.Equals(count))
        {
            // Scene-1 finishes the level here: it records progress, plays the "MCP" particles and
            // slides "nextScene" into view.
            if (_scene.name.Equals("Scene-1"))
            {
                nextSceneParams();
                GameObject.Find("MCP").GetComponent<ParticleSystem>().Play(true);
                iTween.MoveTo(GameObject.Find("nextScene"),
                    iTween.Hash("x", 3.5f, "y", 1.6f,
                    "time", 1f, "easetype", iTween.EaseType.easeOutElastic,
                "islocal", true, "oncomplete", string.Empty, "oncompletetarget", gameObject
                    ));
            }
            else if (_scene.name.Equals("Scene-2") || _scene.name.Equals("Scene-5"))
            {
                // In Scene-2 and Scene-5, the placement phase starts only after cleanup: placeable
                // items become draggable, and each reference item's Acceptor is turned on.
                foreach (var item in GameObject.FindGameObjectsWithTag("PlaceItem"))
                {
                    item.GetComponent<Animator>().enabled = true;
                    item.AddComponent<Drag>();
                }
                foreach (var item in Scene_2.Static._referenceItems)
                {
                    item.gameObject.GetComponent<Acceptor>().enabled = true;
                }

            }
            else if (_scene.name.Equals("Scene-3"))
            {
                // Scene-3 turns the six item objects into pressable buttons with a scale effect;
                // the presses are handled by Scene_2.arrangRomeItems.
                for (int i = 1; i <= 6; i++)
                {
                    GameObject.Find("item" + i).AddComponent<ScaleBtnEffect>();
                    GameObject.Find("item" + i).GetComponent<tk2dButton>().enabled = true;

                }
            }
            else if (_scene.name.Equals("Scene-4"))
            {
                StartCoroutine(dustBinHide());
                // Scene-4 slides the three tool buttons to x -3.95, while Scene-6 below uses x 4.
                // The delays of 0.5s, 0.75s and 1s stagger their arrival.
                iTween.MoveTo(GameObject.Find("1"),
                    iTween.Hash("x", -3.95f, "y", 1.26f,
                    "time", 1f, "delay", 0.5f, "easetype", iTween.EaseType.easeOutElastic,
                "oncomplete", string.Empty, "oncompletetarget", gameObject
                    ));
                iTween.MoveTo(GameObject.Find("2"),
                    iTween.Hash("x", -3.95f, "y", 0f,
                    "time", 1f, "delay", 0.75f, "easetype", iTween.EaseType.easeOutElastic,
                "oncomplete", string.Empty, "oncompletetarget", gameObject
                    ));
                iTween.MoveTo(GameObject.Find("3"),
                    iTween.Hash("x", -3.95f, "y", -1.26f,
                    "time", 1f, "delay", 1f, "easetype", iTween.EaseType.easeOutElastic,
                "oncomplete", string.Empty, "oncompletetarget", gameObject
                    ));
            }
            else if (_scene.name.Equals("Scene-6"))
            {
                StartCoroutine(dustBinHide());
                iTween.MoveTo(GameObject.Find("1"),
                    iTween.Hash("x", 4f, "y", 1.26f,
                    "time", 1f, "delay", 0.5f, "easetype", iTween.EaseType.easeOutElastic,
                "oncomplete", string.Empty, "oncompletetarget", gameObject
                    ));
                iTween.MoveTo(GameObject.Find("2"),
                    iTween.Hash("x", 4f, "y", 0f,
                    "time", 1f, "delay", 0.75f, "easetype", iTween.EaseType.easeOutElastic,
                "oncomplete", string.Empty, "oncompletetarget", gameObject
                    ));
                iTween.MoveTo(GameObject.Find("3"),
                    iTween.Hash("x", 4f, "y", -1.26f,
                    "time", 1f, "delay", 1f, "easetype", iTween.EaseType.easeOutElastic,
                "oncomplete", string.Empty, "oncompletetarget", gameObject
                    ));
            }
        }
    }

    /// <summary>
    /// Plays the click, requests an interstitial from AdsManager, then replaces the current scene
    /// with "levelSelection".
    /// </summary>
    void nextButtonHit()
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);
        AdsManager._adsManager.interstitialAd();
        SceneManager.LoadScene("levelSelection", LoadSceneMode.Single);

    }
    public void nextSceneParams()
    {
        // Progress only moves forward from the highest unlocked level; missing keys read as 0. For
        // example, Active 3, Selected 3 and _sceneIndex 4 store 4, while Active 5 and Selected 3
        // leave it unchanged.
        if (PlayerPrefs.GetInt("Active_Levels") <= PlayerPrefs.GetInt("Selected_Level"))
        {
            PlayerPrefs.SetInt("Active_Levels", _sceneIndex);
        }
    }

    /// <summary>
    /// Waits 2s, then sends bg's first child and grandchild behind, the same as Acceptor.hideDus;
    /// the wait lets the button tweens run first.
    /// </summary>
    public IEnumerator dustBinHide()
    {
        yield return new WaitForSeconds(2f);
        GameObject.Find("bg").transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = -1;
        GameObject.Find("bg").transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = -1;
    }
}
