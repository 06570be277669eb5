using UnityEngine;

public class AnimalDetection : MonoBehaviour
{
    public bool isEnter;

    void Start()
    {
        isEnter = false;
    }

    void Update()
    {

    }
    /// <summary>
    /// Only a collider tagged parking1 counts; isEnter lets the joystick change and score
    /// calculation run once per instance.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {

        if (col.collider.tag == "parking1")
        {
            if (!isEnter)
            {
                Debug.Log("Hit Parking");
                Camera.main.GetComponent<JoystickEvent>().ChangeJoyStick();
                GameObject.FindWithTag("MainCamera").GetComponent<GamePlayManager>().ScoreCal();
                // Set after scoring so later entries do nothing.
                isEnter = true;
            }
        }
    }
}
