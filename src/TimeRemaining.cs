using UnityEngine;
using UnityEngine.UI;

public class TimeRemaining : MonoBehaviour
{
    public float timeSec;
    private Text timeText;
    private GameLogic gl;
    private bool isOn;

    // Start is called before the first frame update
    void Start()
    {
        timeText = GetComponent<Text>();
        gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        isOn = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOn)
        {
            timeSec -= Time.deltaTime;

            // TimeSpan prints "00:mm:ss", so Substring(3) drops the hours part; 125.7 seconds
            // shows "02:05".
            timeText.text = new System.TimeSpan(0, (int)(timeSec / 60), (int)timeSec % 60).ToString().Substring(3);
            // Once time runs out the timer stops, so EverythingExplode runs once.
            if(timeSec < 0)
            {
                gl.EverythingExplode();
                isOn = false;
            }
        }
    }

    public void IsOn()
    {
        isOn = true;
    }
}
