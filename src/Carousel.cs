/*
 * Runs an eight-panel carousel. Start records each episode object's local position as a fixed
 * slot, and each horizontal mouse drag then rotates which episode sits in which slot. Update
 * detects the drag and calls SlideLeft or SlideRight. Those step the shared offset, tween every
 * episode to its new slot through move, and then reorder sprite depths through setSpriteDepths so
 * the panel in slot 0 draws on top. Start must run before any slide, because the slot table is
 * filled there.
 */
using UnityEngine;

public class Carousel : MonoBehaviour
{
    public GameObject episode01;
    public GameObject episode02;
    public GameObject episode03;
    public GameObject episode04;
    public GameObject episode05;
    public GameObject episode06;
    public GameObject episode07;
    public GameObject episode08;

    /// <summary>
    /// Number of slots the episodes have been rotated by, kept within 0 to 7 because move indexes
    /// slotPositions with it unwrapped for episode01.
    /// </summary>
    private int offset;
    /// <summary>
    /// One row per slot, holding the local x, y and z taken from episode01 to episode08 in Start,
    /// so slot k starts as episode k+1's position.
    /// </summary>
    private float[,] slotPositions;
    /// <summary>
    /// Screen x of the pointer when the left button went down, compared on release.
    /// </summary>
    private float startPos;
    /// <summary>
    /// Duration in seconds used as the tween time for every panel move.
    /// </summary>
    private float speed;

    public void animate()
    {
        // Tweens the whole carousel to local y -1600 over 2 seconds.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0f, -1600f, 0f), "islocal", true, "time", 2f));
    }

    // Use this for initialization
    void Start()
    {
        // Slides the carousel in, animating from local y -1000 back to its placed position over 2
        // seconds.
        iTween.MoveFrom(gameObject, iTween.Hash("position", new Vector3(0, -1000, 0f), "islocal", true, "time", 2f));

        // Filled before any move call, so the slots are the panels' placed layout; with offset 0,
        // move sends each episode back to its own position.
        slotPositions = new float[8, 3] {{episode01.transform.localPosition.x,
                        episode01.transform.localPosition.y, episode01.transform.localPosition.z},
                    {episode02.transform.localPosition.x, episode02.transform.localPosition.y,
                        episode02.transform.localPosition.z},
                    {episode03.transform.localPosition.x, episode03.transform.localPosition.y,
                        episode03.transform.localPosition.z},
                    {episode04.transform.localPosition.x, episode04.transform.localPosition.y,
                        episode04.transform.localPosition.z},
                    {episode05.transform.localPosition.x, episode05.transform.localPosition.y,
                        episode05.transform.localPosition.z},
                    {episode06.transform.localPosition.x, episode06.transform.localPosition.y,
                        episode06.transform.localPosition.z},
                    {episode07.transform.localPosition.x, episode07.transform.localPosition.y,
                        episode07.transform.localPosition.z},
                    {episode08.transform.localPosition.x, episode08.transform.localPosition.y,
                        episode08.transform.localPosition.z}};

        offset = 0;
        speed = 1.5f;
        
        // Sets the first stacking after half a second; with offset 0, episode01 in slot 0 gets
        // depth 4.
        Invoke("setSpriteDepths", 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Only x is kept, so vertical pointer motion never affects slide direction.
            startPos = Input.mousePosition.x;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Positive for a rightward drag, in screen pixels; for example, a press at 300 and a
            // release at 450 gives 150, which slides.
            float distance = Input.mousePosition.x - startPos;
            // Drags shorter than 100 screen pixels either way are ignored. A rightward drag calls
            // SlideLeft, which increments offset.
            if (distance > 100f)
            {
                SlideLeft();
            }
            else if (distance < -100f)
            {
                SlideRight();
            }
        }
    }

    /// <summary>
    /// Episode n tweens to slot (offset + n - 1) % 8. For offset = 2, episode07 lands in slot 0 and
    /// episode01 in slot 2.
    /// </summary>
    void move()
    {
        iTween.MoveTo(episode01, iTween.Hash("position", new Vector3(
            slotPositions[offset, 0], slotPositions[offset, 1], slotPositions[offset, 2]),
            "islocal", true, "time", speed));
        iTween.MoveTo(episode02, iTween.Hash("position", new Vector3(slotPositions[(offset + 1) % 8, 0],
            slotPositions[(offset + 1) % 8, 1], slotPositions[(offset + 1) % 8, 2]),
            "islocal", true, "time", speed));
        iTween.MoveTo(episode03, iTween.Hash("position", new Vector3(
            slotPositions[(offset + 2) % 8, 0], slotPositions[(offset + 2) % 8, 1], slotPositions[(offset + 2) % 8, 2]),
            "islocal", true, "time", speed));
        iTween.MoveTo(episode04, iTween.Hash("position", new Vector3(
            slotPositions[(offset + 3) % 8, 0], slotPositions[(offset + 3) % 8, 1], slotPositions[(offset + 3) % 8, 2]),
            "islocal", true, "time", speed));
        iTween.MoveTo(episode05, iTween.Hash("position", new Vector3(
            slotPositions[(offset + 4) % 8, 0], slotPositions[(offset + 4) % 8, 1], slotPositions[(offset + 4) % 8, 2]),
            "islocal", true, "time", speed));
        iTween.MoveTo(episode06, iTween.Hash("position", new Vector3(
            slotPositions[(offset + 5) % 8, 0], slotPositions[(offset + 5) % 8, 1], slotPositions[(offset + 5) % 8, 2]),
            "islocal", true, "time", speed));
        iTween.MoveTo(episode07, iTween.Hash("position", new Vector3(
            slotPositions[(offset + 6) % 8, 0], slotPositions[(offset + 6) % 8, 1], slotPositions[(offset + 6) % 8, 2]),
            "islocal", true, "time", speed));
        iTween.MoveTo(episode08, iTween.Hash("position", new Vector3(
            slotPositions[(offset + 7) % 8, 0], slotPositions[(offset + 7) % 8, 1], slotPositions[(offset + 7) % 8, 2]),
            "islocal", true, "time", speed));
    }

    void setSpriteDepths()
    {
        // Orders panels by slot, so depths go by position whichever episode is there now.
        GameObject[] panels = new GameObject[8]; 
        // The index here is slot + 1 mod 8. So panels[1] holds the panel in slot 0, and panels[0]
        // holds the one in slot 7.
        panels[(offset + 1) % 8] = episode01;
        panels[(offset + 2) % 8] = episode02;
        panels[(offset + 3) % 8] = episode03;
        panels[(offset + 4) % 8] = episode04;
        panels[(offset + 5) % 8] = episode05;
        panels[(offset + 6) % 8] = episode06;
        panels[(offset + 7) % 8] = episode07;
        panels[(offset + 8) % 8] = episode08;

        // Depth is 4 for slot 0 and drops by one per slot on either side, down to 0 at slot 4
        // opposite; panels[0] is slot 7, next to the front, so it gets 3.
        UISprite[] sprites = panels[0].GetComponentsInChildren<UISprite>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].depth = 3;
        }

        sprites = panels[1].GetComponentsInChildren<UISprite>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].depth = 4;
        }

        sprites = panels[2].GetComponentsInChildren<UISprite>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].depth = 3;
        }

        sprites = panels[3].GetComponentsInChildren<UISprite>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].depth = 2;
        }

        sprites = panels[4].GetComponentsInChildren<UISprite>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].depth = 1;
        }

        sprites = panels[5].GetComponentsInChildren<UISprite>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].depth = 0;
        }

        sprites = panels[6].GetComponentsInChildren<UISprite>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].depth = 1;
        }

        sprites = panels[7].GetComponentsInChildren<UISprite>();
        for (int j = 0; j < sprites.Length; j++)
        {
            sprites[j].depth = 2;
        }
    }

    void SlideLeft()
    {
        // Each episode moves one slot forward; episode08, in slot 7 at offset 0, wraps to slot 0
        // at offset 1.
        offset++;
        if (offset >= 8)
        {
            offset = 0;
        }
        // Depths change as soon as the tweens start, so the new front panel is raised before it
        // arrives.
        move();
        setSpriteDepths();
    }

    void SlideRight()
    {
        // In C#, % keeps the sign of a negative left operand, so offset must be wrapped to 7 here
        // before move() uses it as a modulo index.
        offset--;
        if (offset < 0)
        {
            offset = 7;
        }
        // Offset 0 becomes 7, so episode01 moves from slot 0 to slot 7 and episode02 takes slot 0.
        move();
        setSpriteDepths();
    }
}
