/*
 * Lets the player drag a collider-backed sprite with the mouse and slides it back to its start
 * when released. On press it keeps the pointer offset, hides the cursor and raises hint sprites.
 * While dragging it follows the pointer, and on release it lowers the hints and tweens home. Scene
 * rules are chosen by comparing the active scene name with "Scene-1" to "Scene-6". PlaceItem
 * objects in Scenes 2 and 5 reveal a matching target through Scene_2.Static. The static events let
 * other scripts react to each press, move and release of any Drag.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(BoxCollider))]
public class Drag : MonoBehaviour
{

    private Vector3 screenPoint;
    private Vector3 offset;
    /// <summary>
    /// Holds whichever Drag ran Start last.
    /// </summary>
    public static Drag Static;
    public static event Action ActionDownEvent;
    public static event Action ActionMoveEvent;
    public static event Action ActionUpEvent;
    /// <summary>
    /// Start position, used as the tween target on release.
    /// </summary>
    Vector3 pos;
    Scene _scene;
    void Start()
    {
        Static = this;
        pos = gameObject.transform.position;
        _scene = SceneManager.GetActiveScene();   
    }


    void OnMouseDown()
    {
        GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(DustBin.Static._click);
        if ( _scene.name.Equals("Scene-2"))
        {
            Scene_2.Static._objName = gameObject.name;
        }
        // Keeping the grab offset stops the object from jumping so its centre sits under the
        // pointer.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        Cursor.visible = false;
        downEvent();
        if (ActionDownEvent != null)
        {
            ActionDownEvent();
        }

        // The Animator, if any, is paused while held and re-enabled in OnMouseUp.
        if (this.GetComponent<Animator>() != null)
        {
            this.GetComponent<Animator>().enabled = false;
        }
    }

    void OnMouseDrag()
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;

        triggerEvent();
        if (ActionMoveEvent != null)
        {
            ActionMoveEvent();
        }

    }

    void OnMouseUp()
    {
        Cursor.visible = true;
        if (ActionUpEvent != null)
        {
            ActionUpEvent();
        }

        if (this.GetComponent<Animator>() != null)
        {
            this.GetComponent<Animator>().enabled = true;
        }

        // rollBack hides the revealed target before the hints are lowered and the object returns.
        rollBack();
        upEvent();
        // Returns only x and y over 0.2 seconds with linear easing; z is left unchanged.
        iTween.MoveTo(gameObject, iTween.Hash("x", pos.x, "y", pos.y, "time", .2, "easetype", iTween.EaseType.linear, "islocal", true));
    }

    void triggerEvent()
    {
        if (_scene.name=="Scene-2" || _scene.name == "Scene-5")
        {
            if (gameObject.tag.Equals("PlaceItem"))
            {
                // Requires a name of the form base#num: "Brush#2" stores "Brush" and "2" and finds
                // "Brush2". A name without '#' has no str[1], so the lookup throws.
                string[] str = gameObject.name.Split('#');
                Scene_2.Static._objName = str[0];
                Scene_2.Static.num = str[1];
                GameObject.Find(str[0] + str[1]).GetComponent<SpriteRenderer>().sortingOrder = 2;
                GameObject.Find(str[0] + str[1]).GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Hides the target named by the base and number that triggerEvent last stored, and disables
    /// its collider.
    /// </summary>
    void rollBack()
    {
        if (_scene.name == "Scene-2" || _scene.name == "Scene-5")
        {
            if (gameObject.tag.Equals("PlaceItem"))
            {
                GameObject.Find(Scene_2.Static._objName + Scene_2.Static.num).GetComponent<SpriteRenderer>().sortingOrder = -1;
                GameObject.Find(Scene_2.Static._objName + Scene_2.Static.num).GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// On press, Waste raises "hand" (Scenes 1, 3, 4, 6) or "handDust" (Scenes 2, 5) to
    /// sortingOrder 5. In Scenes 2–6, Cloth raises every handCleaner-tagged sprite and Cleaner
    /// raises every handJaal-tagged one.
    /// </summary>
    void downEvent()
    {
        if (_scene.name.Equals("Scene-1") || _scene.name.Equals("Scene-3") || _scene.name.Equals("Scene-4") || _scene.name.Equals("Scene-6"))
        {
            if (gameObject.tag.Equals("Waste"))
            {
                GameObject.Find("hand").GetComponent<SpriteRenderer>().sortingOrder = 5;
            }
        }
        else if (_scene.name.Equals("Scene-2") || _scene.name.Equals("Scene-5"))
        {
            if (gameObject.tag.Equals("Waste"))
            {
                GameObject.Find("handDust").GetComponent<SpriteRenderer>().sortingOrder = 5;
            }
        }

        if (_scene.name.Equals("Scene-2") || _scene.name.Equals("Scene-3") || _scene.name.Equals("Scene-4") || _scene.name.Equals("Scene-5") || _scene.name.Equals("Scene-6"))
        {
            if (gameObject.name.Equals("Cloth"))
            {
                foreach (var hand in GameObject.FindGameObjectsWithTag("handCleaner"))
                {
                    hand.GetComponent<SpriteRenderer>().sortingOrder = 5;
                }
            }

            else if (gameObject.name.Equals("Cleaner"))
            {
                foreach (var hand in GameObject.FindGameObjectsWithTag("handJaal"))
                {
                    hand.GetComponent<SpriteRenderer>().sortingOrder = 5;
                }
            }
        }
    }

    /// <summary>
    /// Sets to -1 what downEvent raised, except that in Scenes 2 and 5 "handDust" is lowered
    /// whatever the object's tag.
    /// </summary>
    void upEvent()
    {
        if (_scene.name.Equals("Scene-1") || _scene.name.Equals("Scene-3") || _scene.name.Equals("Scene-4") || _scene.name.Equals("Scene-6"))
        {
            if (gameObject.tag.Equals("Waste"))
            {
                GameObject.Find("hand").GetComponent<SpriteRenderer>().sortingOrder = -1;
            }
        }
        else if (_scene.name.Equals("Scene-2") || _scene.name.Equals("Scene-5"))
        {
            GameObject.Find("handDust").GetComponent<SpriteRenderer>().sortingOrder = -1;
        }

        if (_scene.name.Equals("Scene-2") || _scene.name.Equals("Scene-3") || _scene.name.Equals("Scene-4") || _scene.name.Equals("Scene-5") || _scene.name.Equals("Scene-6"))
        {
            if (gameObject.name.Equals("Cloth"))
            {
                foreach (var hand in GameObject.FindGameObjectsWithTag("handCleaner"))
                {
                    hand.GetComponent<SpriteRenderer>().sortingOrder = -1;
                }
            }

            else if (gameObject.name.Equals("Cleaner"))
            {
                foreach (var hand in GameObject.FindGameObjectsWithTag("handJaal"))
                {
                    hand.GetComponent<SpriteRenderer>().sortingOrder = -1;
                }
            }
        }
    }
}
