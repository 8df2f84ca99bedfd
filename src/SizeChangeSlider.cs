using UnityEngine;

public class SizeChangeSlider : MonoBehaviour
{
    public const float SECONDS_FOR_INACTIVATING = 2;
    private float startActiveTime;
    public GameObject mainCameraGO;
    [Tooltip("The gameobject where all the functioning scripts are attached to")]
    public GameObject controllerGO;
    public GameObject GameObjectUtilGO;

    // Start is called before the first frame update
    void Start()
    {
        // Starts hidden until setActive(true); Update does not run while the object is inactive.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Hides the slider once more than SECONDS_FOR_INACTIVATING seconds pass since it was shown
        // or last changed.
        if(this.isActive() && Time.time - startActiveTime > SECONDS_FOR_INACTIVATING)
        {
            this.setActive(false);
        }
    }

    /**
     * this changes also the size of some GUI elements becuase their canvas is not 
     * in the Screen Space Overlay
     */
    public void SliderValueChanged(float newVal)
    {   
        GameObjectUtilGO.GetComponent<GameObjectUtil>().changeCameraDistance(newVal);
        // Restarting the timer keeps the slider visible while it is in use.
        startActiveTime = Time.time;
    }

    public void setActive(bool active)
    {
        if (active)
        {
            this.gameObject.SetActive(active);
            this.startActiveTime = Time.time;
        }
        else
        {
            this.gameObject.SetActive(active);
        }
    }

    public bool isActive()
    {
        return this.gameObject.activeSelf;
    }

}
