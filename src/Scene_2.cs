/*
 * Holds shared level state and the button handlers for the cleaning levels. Start publishes the
 * instance through Static, collects the SpriteRenderers under "Equipments" as the tool list, and
 * collects every "Waste"-tagged object. In Scene-2 and Scene-5 it also collects the renderers
 * under "placedObjects". Each tool handler enables one tool's Animator and Drag, turns on its dirt
 * group's colliders and disables its own button; WashScript re-enables the next button when a
 * group is cleaned. arrangRomeItems counts item presses, and after 6 in Scene-3 or 3 in Scene-5 it
 * hides the bin and slides the tool buttons in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_2 : MonoBehaviour
{
    public AudioClip _click;
    [HideInInspector]
    public GameObject[] wasteElements;
    [HideInInspector]
    public SpriteRenderer[] _referenceItems;


    /// <summary>
    /// Indexed 0, 1 and 2 by clothButton, cleanerButton and sweeperButton. The order follows
    /// GetComponentsInChildren, which walks the hierarchy, so reordering children under
    /// "Equipments" changes which tool each button activates.
    /// </summary>
    private SpriteRenderer[] _cleaners;
    public static Scene_2 Static;
    [HideInInspector]
    public string _objName, num;
    /// <summary>
    /// Incremented by Acceptor in Scene-2; the 17th placement ends that phase.
    /// </summary>
    [HideInInspector]
    public int _arrangeItemCount;
    /// <summary>
    /// Incremented by Acceptor in Scene-5; its first placement enables the item buttons.
    /// </summary>
    [HideInInspector]
    public int _arrangeItemS5;
    /// <summary>
    /// Counts arrangRomeItems presses; each item's button is disabled on press, so an item counts
    /// once.
    /// </summary>
    private int itemCounter;
    private Scene _scene;
    private void Start()
    {
        Static = this;
        _scene = SceneManager.GetActiveScene();
        itemCounter = 0;
        // "Equipments" must exist in every scene using this component, or Start fails before
        // Static's other state is set.
        _cleaners = GameObject.Find("Equipments").transform.GetComponentsInChildren<SpriteRenderer>();
        _arrangeItemCount = _arrangeItemS5 = 0;
        wasteElements = GameObject.FindGameObjectsWithTag("Waste");
        if (_scene.name.Equals("Scene-2") || _scene.name.Equals("Scene-5"))
        {
            _referenceItems = GameObject.Find("placedObjects").transform.GetComponentsInChildren<SpriteRenderer>();
        }
    }

    private void Update()
    {

    }
    /// <summary>
    /// Rotates the chair upright over 0.1s, raises its draw order, hides the hand hint and disables
    /// the chair button so it cannot repeat. It then lets every waste item animate and be dragged.
    /// </summary>
    void chairReset()
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);
        iTween.RotateTo(GameObject.Find("Chair").gameObject, iTween.Hash("z", 0, "time", 0.1f, "easetype", iTween.EaseType.linear, "islocal", true));
        GameObject.Find("Chair").GetComponent<SpriteRenderer>().sortingOrder = 3;
        GameObject.Find("hand").GetComponent<SpriteRenderer>().sortingOrder = -1;
        GameObject.Find("Chair").GetComponent<tk2dButton>().enabled = false;
        foreach (var item in wasteElements)
        {
            item.GetComponent<Animator>().enabled = true;
            item.gameObject.AddComponent<Drag>();
        }
    }
    /// <summary>
    /// Tool index 2 pairs with the "MudWash" colliders and button "1"; the button is disabled so
    /// the tool is given out once.
    /// </summary>
    void sweeperButton()
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);
        _cleaners[2].gameObject.GetComponent<Animator>().enabled = true;
        _cleaners[2].gameObject.AddComponent<Drag>();

        foreach (var item in GameObject.Find("MudWash").transform.GetComponentsInChildren<BoxCollider>())
        {
            item.enabled = true;
        }
        GameObject.Find("1").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("1").GetComponent<Animator>().enabled = false;
    }
    /// <summary>
    /// Tool index 1 pairs with the "Jaal" colliders and button "2".
    /// </summary>
    void cleanerButton()
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);
        _cleaners[1].gameObject.GetComponent<Animator>().enabled = true;
        _cleaners[1].gameObject.AddComponent<Drag>();

        foreach (var item in GameObject.Find("Jaal").transform.GetComponentsInChildren<BoxCollider>())
        {
            item.enabled = true;
        }
        GameObject.Find("2").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("2").GetComponent<Animator>().enabled = false;
    }
    /// <summary>
    /// Tool index 0 pairs with the "MudCloth" colliders and button "3".
    /// </summary>
    void clothButton()
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);
        _cleaners[0].gameObject.GetComponent<Animator>().enabled = true;
        _cleaners[0].gameObject.AddComponent<Drag>();

        foreach (var item in GameObject.Find("MudCloth").transform.GetComponentsInChildren<BoxCollider>())
        {
            item.enabled = true;
        }
        GameObject.Find("3").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("3").GetComponent<Animator>().enabled = false;
    }


    /// <summary>
    /// Stops the item's running tween so its scale effect cannot keep changing it, then resets
    /// scale and rotation before counting the press.
    /// </summary>
    void arrangRomeItems(int num)
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_click);
        iTween.Stop(GameObject.Find("item" + num));
        GameObject.Find("item" + num).GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("item" + num).transform.localScale = new Vector3(1f, 1f, 1f);
        itemCounter++;
        GameObject.Find("item" + num).transform.localRotation = Quaternion.Euler(0, 0, 0);
        if (_scene.name.Equals("Scene-3"))
        {
            // In Scene-3, item1 is also snapped to a fixed world position.
            if (num.Equals(1))
            {

                GameObject.Find("item" + num).transform.position = new Vector3(3.43f, 0.62f, 0f);

            }

            // The sixth press in Scene-3 ends arranging; the buttons slide to x -3.95 with
            // staggered delays.
            if (itemCounter == 6)
            {
                StartCoroutine(DustBin.Static.dustBinHide());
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
        }
        else if (_scene.name.Equals("Scene-5"))
        {
            // The third press in Scene-5 ends arranging; the buttons slide to x 4.
            if (itemCounter == 3)
            {
                StartCoroutine(DustBin.Static.dustBinHide());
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
    /// Opens a store listing in the browser or store app.
    /// </summary>
    void moreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    /// <summary>
    /// Opens this app's store page.
    /// </summary>
    void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.housecleaning&hl=en");
    }
}
