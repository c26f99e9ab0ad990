/*
 * A frame-rate readout shown only when the FPS setting is nonzero. Otherwise Start hides the
 * display object and disables this component, so Update stops running. Every 0.4 s it shows the
 * average of the per-frame rates over that interval.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    public Text FPS;
    public GameObject FPSoBJ;

    private float UpdateInterval = 0.4f;
    protected float _framesAccumulated;
    protected float _framesDrawnInTheInterval;
    protected float _timeLeft;
    protected virtual void Start()
    {
        UpdateInterval = 0.4f;
        if(PlayerPrefs.GetInt("FPS") == 0)
        {
            FPSoBJ.SetActive(false);
            GetComponent<FPSCounter>().enabled = false;
            
        }else
        {
            FPSoBJ.SetActive(true);
        }
        _timeLeft = UpdateInterval;
    }

    protected virtual void Update()
    {
        _framesDrawnInTheInterval++;
        // timeScale / deltaTime gives this frame's rate. At timeScale 1 and 0.02 s it adds 50, and
        // 20 such frames in 0.4 s show 50.
        _framesAccumulated += Time.timeScale / Time.deltaTime;
        _timeLeft -= Time.deltaTime;

        if (_timeLeft <= 0.0)
        {
            FPS.text = (_framesAccumulated / _framesDrawnInTheInterval).ToString("f0");
            _framesDrawnInTheInterval = 0;
            _framesAccumulated = 0;
            _timeLeft = UpdateInterval;
        }
    }
}
