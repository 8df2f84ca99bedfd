using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animations and timers for the game's objects: placing UI objects on parts of the screen, flying
/// them off the screen, shaking and blinking, the camera zoom, and sleep handles for the guide.
/// Sits on the controller's object.
/// </summary>
public class GameObjectUtil : MonoBehaviour
{
    public const float MAX_CAMERA_SIZE = 8f;
    public const float MIN_CAMERA_SIZE = 4f;

    private Dictionary<GameObject, Coroutine> movingCoroutines = new Dictionary<GameObject, Coroutine>();
    private Dictionary<GameObject, Vector3> shakeOrigins = new Dictionary<GameObject, Vector3>();
    private Dictionary<int, float> sleepEnds = new Dictionary<int, float>();
    private int lastSleepHandle = 0;

    /// <summary>
    /// Places the UI object on the part of the screen between the given fractions (0..1).
    /// </summary>
    public void setInsetsInScreenParts(GameObject go, float xLeft, float xRight, float yLow, float yHigh)
    {
        RectTransform rt = go.GetComponent<RectTransform>();
        rt.anchorMin = new Vector2(xLeft, yLow);
        rt.anchorMax = new Vector2(xRight, yHigh);
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Moves the UI object off the screen in direction dir within the given seconds, then hides it
    /// if asked. With dir (0,0) it only waits. A new move of the same object replaces the old one.
    /// </summary>
    public void moveObjectAway(GameObject go, Vector2Int dir, float seconds, bool deactivateThen)
    {
        Coroutine running;
        if (movingCoroutines.TryGetValue(go, out running))
        {
            StopCoroutine(running);
        }
        movingCoroutines[go] = StartCoroutine(moveObjectAwayCOR(go, dir, seconds, deactivateThen));
    }

    private IEnumerator moveObjectAwayCOR(GameObject go, Vector2Int dir, float seconds, bool deactivateThen)
    {
        RectTransform rt = go.GetComponent<RectTransform>();
        Vector2 start = rt.anchoredPosition;
        Vector2 distance = new Vector2(dir.x * Screen.width, dir.y * Screen.height);
        float startTime = Time.time;
        while (Time.time - startTime < seconds)
        {
            rt.anchoredPosition = start + distance * ((Time.time - startTime) / seconds);
            yield return null;
        }
        rt.anchoredPosition = start + distance;
        if (deactivateThen)
        {
            go.SetActive(false);
        }
        movingCoroutines.Remove(go);
    }

    /// <summary>
    /// Shakes the object for the given seconds: each frame its position moves by up to stepX/stepY
    /// at random, staying within min..max of where it was, and at the end it is put back.
    /// </summary>
    public void shakeObject(GameObject go, float seconds, Vector2 min, Vector2 max, float stepX, float stepY)
    {
        if (!shakeOrigins.ContainsKey(go))
        {
            shakeOrigins[go] = go.transform.position;
            StartCoroutine(shakeObjectCOR(go, seconds, min, max, stepX, stepY));
        }
    }

    private IEnumerator shakeObjectCOR(GameObject go, float seconds, Vector2 min, Vector2 max, float stepX, float stepY)
    {
        Vector3 origin = shakeOrigins[go];
        Vector2 offset = Vector2.zero;
        float startTime = Time.time;
        while (Time.time - startTime < seconds)
        {
            offset.x = Mathf.Clamp(offset.x + (Random.value * 2 - 1) * stepX, min.x, max.x);
            offset.y = Mathf.Clamp(offset.y + (Random.value * 2 - 1) * stepY, min.y, max.y);
            go.transform.position = origin + new Vector3(offset.x, offset.y, 0);
            yield return null;
        }
        go.transform.position = origin;
        shakeOrigins.Remove(go);
    }

    /// <summary>
    /// Shows and hides the object in turn (onTime shown, offTime hidden) for the given seconds,
    /// then leaves it shown or hidden as endActive says.
    /// </summary>
    public IEnumerator blinkObject(GameObject go, float seconds, float onTime, float offTime, bool endActive)
    {
        float startTime = Time.time;
        while (Time.time - startTime < seconds)
        {
            go.SetActive(true);
            yield return new WaitForSeconds(onTime);
            go.SetActive(false);
            yield return new WaitForSeconds(offTime);
        }
        go.SetActive(endActive);
    }

    /// <summary>
    /// v 0..1 (the size slider) picks the camera's size, 8 at 0 down to 4 at 1; the number strip
    /// keeps its place on the screen.
    /// </summary>
    public void changeCameraDistance(float v)
    {
        Camera.main.orthographicSize = MAX_CAMERA_SIZE - (MAX_CAMERA_SIZE - MIN_CAMERA_SIZE) * Mathf.Clamp01(v);
        ArithmeticConstructorGameController ctr = GetComponent<ArithmeticConstructorGameController>();
        if (ctr == null || ctr.chooseMan == null)
        {
            return;
        }
        SpriteBlockManager cm = ctr.chooseMan;
        float halfHeight = cm.get(0, 0).transform.localScale.y * cm.transform.localScale.y / 2;
        float y = ctr.getChooseLineYPosition();
        cm.setPosition(cm.transform.position.x, y, cm.transform.position.z);
        ctr.yLineAboveChoose = y + halfHeight;
        ctr.yLineBelowChoose = y - halfHeight;
    }

    /// <summary>
    /// Starts a timer and returns its handle for checkEndOfSleep.
    /// </summary>
    public int sleep(float seconds)
    {
        sleepEnds[++lastSleepHandle] = Time.time + seconds;
        return lastSleepHandle;
    }

    public bool checkEndOfSleep(int handle)
    {
        float end;
        return !sleepEnds.TryGetValue(handle, out end) || Time.time >= end;
    }
}
