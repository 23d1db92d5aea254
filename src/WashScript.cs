/*
 * Fades dirt sprites touched by the tool this component is on, counts the pieces cleared, and ends
 * the tool's task at a per-tag count. "Wash" needs 4 pieces and then enables button "2". "Jaal"
 * needs 3 in Scene-4 and 2 elsewhere, then calls jaalWashFin to enable button "3". "Mud" needs 2
 * and completes the level: it hides the buttons, records progress through DustBin.Static and shows
 * the next button. A single _washCount serves all three tags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WashScript : MonoBehaviour
{
    /// <summary>
    /// Per tool instance, and shared across every tag this tool clears.
    /// </summary>
    private int _washCount;
    private Scene _scene;
    private void Start()
    {
        _washCount = 0;
        _scene = SceneManager.GetActiveScene();
    }

    private void Update()
    {

    }

    private void OnTriggerEnter(Collider target)
    {
        // Each trigger entry fades the piece by one Lerp step toward 0 with factor deltaTime*15.
        // At about 60fps that factor is roughly 0.25, so alpha goes 1 to 0.75 to 0.5625, and about
        // 11 entries are needed to reach 0.05.
        if (target.gameObject.tag.Equals("Wash"))
        {
            target.GetComponent<SpriteRenderer>().color = new Color(target.GetComponent<SpriteRenderer>().color.r, target.GetComponent<SpriteRenderer>().color.g
            , target.GetComponent<SpriteRenderer>().color.b, Mathf.Lerp(target.GetComponent<SpriteRenderer>().color.a, 0f, Time.deltaTime * 15f));
            // Once faint enough, the piece is cleared. The click comes from DustBin.Static, so a
            // DustBin must be present, and the collider is disabled so the piece is not counted
            // again.
            if (target.GetComponent<SpriteRenderer>().color.a <= 0.05f)
            {
                GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(DustBin.Static._click);
                target.gameObject.GetComponent<BoxCollider>().enabled = false;
                _washCount++;
                if (_washCount.Equals(4))
                {
                    // The finished tool loses its Drag, so the player can no longer move it, and
                    // is slid to local (7.02, -0.58).
                    Destroy(GetComponent<Drag>());
                    iTween.MoveTo(gameObject, iTween.Hash("x", 7.02f, "y", -0.58f, "time", 1.2f, "easetype", iTween.EaseType.linear, "islocal", true));
                    GameObject.Find("2").GetComponent<tk2dButton>().enabled = true;
                    GameObject.Find("2").GetComponent<Animator>().enabled = true;
                }


            }
        }
        else if (target.gameObject.tag.Equals("Jaal"))
        {
            target.GetComponent<SpriteRenderer>().color = new Color(target.GetComponent<SpriteRenderer>().color.r, target.GetComponent<SpriteRenderer>().color.g
            , target.GetComponent<SpriteRenderer>().color.b, Mathf.Lerp(target.GetComponent<SpriteRenderer>().color.a, 0f, Time.deltaTime * 15f));


            if (target.GetComponent<SpriteRenderer>().color.a <= 0.05f)
            {
                GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(DustBin.Static._click);
                target.gameObject.GetComponent<BoxCollider>().enabled = false;
                _washCount++;
                // The piece's first child is hidden along with it.
                target.transform.GetChild(0).gameObject.SetActive(false);
                // Scene-4 has three Jaal pieces for this tool; other scenes finish at two.
                if (_scene.name.Equals("Scene-4"))
                {
                    if (_washCount.Equals(3))
                    {
                        jaalWashFin();
                    }
                }
                else {
                    if (_washCount.Equals(2))
                    {
                        jaalWashFin();
                    }
                }
            }

        }
        else if (target.gameObject.tag.Equals("Mud"))
        {
            target.GetComponent<SpriteRenderer>().color = new Color(target.GetComponent<SpriteRenderer>().color.r, target.GetComponent<SpriteRenderer>().color.g
            , target.GetComponent<SpriteRenderer>().color.b, Mathf.Lerp(target.GetComponent<SpriteRenderer>().color.a, 0f, Time.deltaTime * 15f));
            if (target.GetComponent<SpriteRenderer>().color.a <= 0.05f)
            {
                GameObject.Find("Sound").GetComponent<AudioSource>().PlayOneShot(DustBin.Static._click);
                target.gameObject.GetComponent<BoxCollider>().enabled = false;
                target.transform.GetChild(0).gameObject.SetActive(false);
                _washCount++;
                if (_washCount.Equals(2))
                {
                    Destroy(GetComponent<Drag>());
                    // Sends all three tool buttons behind with sortingOrder -1 because this is the
                    // level's last task.
                    GameObject.Find("1").gameObject.GetComponent<SpriteRenderer>().sortingOrder = -1;
                    GameObject.Find("2").gameObject.GetComponent<SpriteRenderer>().sortingOrder = -1;
                    GameObject.Find("3").gameObject.GetComponent<SpriteRenderer>().sortingOrder = -1;
                    iTween.MoveTo(gameObject, iTween.Hash("x", 7.02f, "y", -0.58f, "time", 1.2f, "easetype", iTween.EaseType.linear, "islocal", true));
                    // Records level progress under the same rule as DustBin.nextSceneParams.
                    DustBin.Static.nextSceneParams();
                    GameObject.Find("MCP").GetComponent<ParticleSystem>().Play(true);
                    iTween.MoveTo(GameObject.Find("nextScene"),
                        iTween.Hash("x", 3.5f, "y", 1.6f,
                        "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic,
                    "islocal", true, "oncomplete", string.Empty, "oncompletetarget", gameObject));

                    // Scene-6 also moves "MORE-GAMES" and "star" to the positions of the first and
                    // second children of "position".
                    if (_scene.name.Equals("Scene-6"))
                    {
                        iTween.MoveTo(GameObject.Find("MORE-GAMES"),
                        iTween.Hash("position", GameObject.Find("position").transform.GetChild(0).gameObject.transform.position,
                        "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic,
                    "islocal", true, "oncomplete", string.Empty, "oncompletetarget", gameObject));
                     iTween.MoveTo(GameObject.Find("star"),
                        iTween.Hash("position", GameObject.Find("position").transform.GetChild(1).gameObject.transform.position,
                        "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic,
                    "islocal", true, "oncomplete", string.Empty, "oncompletetarget", gameObject));
                    }

                }
            }

        }
    }
    /// <summary>
    /// Ends the Jaal task: removes Drag, slides the tool away and enables button "3" with its
    /// animation for the next tool.
    /// </summary>
    void jaalWashFin()
    {
        Destroy(GetComponent<Drag>());
        iTween.MoveTo(gameObject, iTween.Hash("x", 7.02f, "y", -0.58f, "time", 1.2f, "easetype", iTween.EaseType.linear, "islocal", true));
        GameObject.Find("3").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("3").GetComponent<Animator>().enabled = true;
    }
}
