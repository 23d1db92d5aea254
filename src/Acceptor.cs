/*
 * Snaps a dragged "PlaceItem" object onto its slot when the object enters this trigger, then
 * counts the placement in the shared Scene_2 instance. The slot's name comes from the object's own
 * name, and the slot's position is where the object is tweened. The slot is then hidden a second
 * later. In Scene-2, the 17th placement slides the three tool buttons in and later sends the
 * background's child sprites behind. In Scene-5, the first placement enables the item1 to item3
 * buttons. Relies on Scene_2.Static being set by Scene_2.Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Acceptor : MonoBehaviour
{
    public AudioClip _acceptor;
    private int _count;
    private string[] temp;
    private bool _ispicked;
    /// <summary>
    /// Cached in Start; the scene name picks which Scene_2 counter is incremented and which
    /// threshold applies.
    /// </summary>
    private Scene _scene;
    private void Start()
    {
        _scene = SceneManager.GetActiveScene();
        _ispicked = false;
        _count = 0;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "PlaceItem")
        {
            GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(_acceptor);
            _ispicked = false;
            // The name must contain '#': an object named "chair#1" gives parts "chair" and "1", so
            // the slot looked up is "chair1".
            string[] parts = collider.gameObject.name.Split('#');
            Vector2 pos = new Vector2(GameObject.Find(parts[0] + parts[1]).transform.position.x, GameObject.Find(parts[0] + parts[1]).transform.position.y);
            collider.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 2;
            if (_scene.name.Equals("Scene-2"))
            {
                Scene_2.Static._arrangeItemCount++;
            }
            else if (_scene.name.Equals("Scene-5"))
            {
                Scene_2.Static._arrangeItemS5++;
            }
            iTween.MoveTo(collider.gameObject, iTween.Hash("x", pos.x, "y", pos.y,
                "time", 0.3f, "easetype", iTween.EaseType.easeInCirc,
                "islocal", true, "oncomplete", string.Empty, "oncompletetarget", gameObject));
            // Removing Drag and the BoxCollider stops the placed item being dragged again or
            // re-entering any trigger and being counted twice.
            Destroy(collider.gameObject.GetComponent<Drag>());
            Destroy(collider.gameObject.GetComponent<BoxCollider>());
            // The slot is hidden after 1s, by which time the 0.3s snap tween has finished.
            StartCoroutine(makeFalse(parts[0], parts[1]));
            if (_scene.name.Equals("Scene-2"))
            {
                if (Scene_2.Static._arrangeItemCount.Equals(17))
                {
                    buttonMove();
                }
            }
            else if (_scene.name.Equals("Scene-5"))
            {
                // Equals(1) means only the first Scene-5 placement enables the buttons.
                if (Scene_2.Static._arrangeItemS5.Equals(1))
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        GameObject.Find("item" + i).AddComponent<ScaleBtnEffect>();
                        GameObject.Find("item" + i).GetComponent<tk2dButton>().enabled = true;

                    }
                }
            }
        }
    }
    void buttonMove()
    {
        // The 2s delay lets the staggered button tweens (0.5s, 0.75s and 1s delays, 1s each)
        // mostly play before the sprites are hidden.
        Invoke("hideDus", 2f);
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
    IEnumerator makeFalse(string name, string num)
    {
        yield return new WaitForSeconds(1f);
        GameObject.Find(name + num).SetActive(false);
        temp = null;
    }

    /// <summary>
    /// Sends the first child of "bg" and that child's first child behind other sprites with
    /// sortingOrder -1.
    /// </summary>
    void hideDus()
    {
        GameObject.Find("bg").transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = -1;
        GameObject.Find("bg").transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = -1;
    }
}
