/*
 * Draws a bar whose fill sprite is cropped to a fraction of its width, either stepped by a
 * once-a-second timer or set directly. Start finds the _Fill and _Back children once, guarded by
 * started, since OnValidate, StartTimer and ShowValue may call it first. Tick fires on each step,
 * and Ended fires once the timer runs out.
 */
using UnityEngine;
using System.Collections;

public class PBarVideoPoker : MonoBehaviour
{
    public Sprite Fill, Back;
    public int SortingLayer;
    public int SortingOrder;

    SpriteRenderer fillRender, backRender;
    float totalTime, currentTime, fillWidth, fillHeight;
    bool started = false;

    public event EmptyEvent Tick;
    public event EmptyEvent Ended;

    void Start()
    {
        if (started)
            return;
        fillRender = transform.Find("_Fill").GetComponent<SpriteRenderer>();
        backRender = transform.Find("_Back").GetComponent<SpriteRenderer>();
        Validate();
        started = true;
    }

    void OnValidate()
    {
        Start();
        Validate();
    }

    void Validate()
    {
        fillRender.sprite = Fill;
        backRender.sprite = Back;
        // The fill sits one order above the back so it draws on top.
        SetOrderAndLayer(ref fillRender, SortingLayer, SortingOrder + 1);
        SetOrderAndLayer(ref backRender, SortingLayer, SortingOrder);
        fillWidth = fillRender.sprite.rect.width;
        fillHeight = fillRender.sprite.rect.height;
        // The fill sprites are rebuilt with pivot (0, 0.5), so cropping shortens them from the
        // right; the shift here is fillWidth/200, e.g. -1.5 for a 300-pixel sprite.
        fillRender.transform.localPosition = new Vector2(-fillWidth / 200, 0);

        Rect rec = new Rect(0, 0, fillWidth, fillHeight);
        fillRender.sprite = Sprite.Create(Fill.texture, rec, new Vector2(0, 0.5f));
    }

    public int TotalTime { get { return (int)totalTime; } }
    public int CurrentTime { get { return (int)currentTime; } }

    public void StartTimer(float start, float end)
    {
        if (!started)
            Start();
        // Any running timer is cancelled before the new one starts.
        StopAllCoroutines();
        totalTime = end;
        currentTime = start;
        StartCoroutine(Timer());
    }

    public void StartTimer(float end)
    {
        StartTimer(0, end);
    }

    public void ShowValue(float start, float end)
    {
        if (!started)
            Start();
        StopAllCoroutines();
        totalTime = end;
        currentTime = start;
        Rect rec = new Rect(0, 0, currentTime / totalTime * fillWidth, fillHeight);
        fillRender.sprite = Sprite.Create(Fill.texture, rec, new Vector2(0, 0.5f));
    }

    IEnumerator Timer()
    {
        // The loop also runs at currentTime equal to totalTime, so the bar reaches full:
        // StartTimer(3) draws 0, 1/3, 2/3 and full with four Ticks, and Ended follows a fourth
        // one-second wait.
        while (currentTime < totalTime + 1)
        {
            if (Tick != null)
                Tick();
            Rect rec = new Rect(0, 0, currentTime / totalTime * fillWidth, fillHeight);
            fillRender.sprite = Sprite.Create(Fill.texture, rec, new Vector2(0, 0.5f));
            currentTime++;
            yield return new WaitForSeconds(1f);
        }

        if (Ended != null)
            Ended();
    }

    public void SetOrderAndLayer(ref SpriteRenderer pic, int layer, int order)
    {
        pic.sortingLayerID = layer;
        pic.sortingOrder = order;
    }
}
