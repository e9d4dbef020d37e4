/*
 * Runs an on-screen game timer and briefly shows a best-time notice. OnEnable caches the tagged
 * SceneManager and DifficultyManager and both text components. StartTimer reads the stored best
 * time and sets the difficulty manager's timer and debris flags. Update counts, renders and starts
 * fade coroutines while running. StopTimer writes the elapsed time back and re-arms the per-run
 * flags.
 */
using UnityEngine;
using System.Collections;
using TMPro;


public class TimerMenuSystem : MonoBehaviour
{
    TextMeshProUGUI textTimerClass;
    public float playTime;
    float thisBestTime;
    Color timerTxtColorToUse; 
    Color timerOutlineColor = new Color(0, 0, 0, 0.58f); 
    bool startTimer = false;
    string digitalDisplayTimeString = string.Empty;
    Color timerTxtColor = new Color(1f, 1f, 1f, 0f);
    Color bestTimeColor = new Color(0.38f, 0.59f, 1f, 0f);
    /// <summary>
    /// Alpha at which each fade-in stops: at 0.01 per frame the timer reaches it after about 40
    /// frames, and the best-time text at 0.005 per frame after about 80.
    /// </summary>
    float finalTxtAlpha = 0.4f;
    bool timerFadeInPending = true;
    bool bestTimeFadeInPending = true;
    /// <summary>
    /// Public, and cleared only by StopTimer, so the best-time notice cannot appear before a first
    /// run has ended.
    /// </summary>
    public bool firstPlay = true;

    GameObject sceneManagerObj;
    SceneManager sceneManagerClass;

    public bool displayBestTime;
    public GameObject bestTimeDisplayObj;
    TextMeshProUGUI textBestTimeClass;

    Color bestTimeTextColor = new Color(0.38f, 0.59f, 1f, 0f);
    Color bestTimeOutlineColor = new Color(0, 0, 0, 1f);

    GameObject difficultyManagerObj;
    DifficultyManager difficultyManagerClass;


    public void OnEnable()
    {
        sceneManagerObj = GameObject.FindGameObjectWithTag("SceneManager");
        sceneManagerClass = sceneManagerObj.GetComponent<SceneManager>();

        difficultyManagerObj = GameObject.FindGameObjectWithTag("DifficultyManager");
        difficultyManagerClass = difficultyManagerObj.GetComponent<DifficultyManager>();

        textTimerClass = gameObject.GetComponent<TextMeshProUGUI>();
        textTimerClass.outlineColor = timerOutlineColor;
        textTimerClass.outlineWidth = 0.15f;

        textBestTimeClass = bestTimeDisplayObj.GetComponent<TextMeshProUGUI>();
        textBestTimeClass.faceColor = bestTimeTextColor;
        if (bestTimeDisplayObj.activeSelf)
        {
            bestTimeDisplayObj.SetActive(false);
        }


        if (!textTimerClass)
        {
            enabled = false;
            return;
        }

        // The timer text starts fully transparent and the per-run flags are reset, so the first
        // StartTimer after enabling fades the text in.
        textTimerClass.faceColor = timerTxtColor;
        playTime = 0f;
        timerFadeInPending = true;
        bestTimeFadeInPending = true;
        displayBestTime = false;
    }

    void Update()
    {
        if (startTimer == true)
        {
            // timerFadeInPending makes the fade-in start only once per run, on the first frame
            // after StartTimer.
            if (timerFadeInPending == true)
            {
                timerTxtColorToUse = timerTxtColor;
                StartCoroutine("TextFadeIn");
                timerFadeInPending = false;
            }
            else if ( (playTime > thisBestTime) && (bestTimeFadeInPending == true) && !firstPlay)
            {
                // firstPlay keeps this from running on the opening run. bestTimeFadeInPending limits
                // it to once per run. The timer fades in again from alpha 0 in the best-time colour.
                displayBestTime = true;
                timerTxtColorToUse = bestTimeColor;
                StartCoroutine("TextFadeIn");
                bestTimeFadeInPending = false;
            }


            // displayBestTime is set in the branch above, so the notice coroutine starts in the
            // same frame as the colour change; clearing it keeps it from starting again next
            // frame.
            if(displayBestTime == true)
            {
                StartCoroutine("DisplayBestTime");
                displayBestTime = false;
            }


            playTime += Time.deltaTime;
            digitalDisplayTimeString = vp_TimeUtility.TimeToString(playTime, false, true, true, false, true, false, ':');
            textTimerClass.SetText(digitalDisplayTimeString, 0);
        }        
    }

    public void StartTimer()
    {
        startTimer = true;
        playTime = 0f;
        difficultyManagerClass.gameTimerIsOn = true;
        difficultyManagerClass.spawnDebrisOn = true;
        // Copied once per run, so a best time changed elsewhere during the run does not move the
        // threshold Update compares against.
        thisBestTime = sceneManagerClass.bestTime;
        displayBestTime = false;
        // The text stays fully transparent until the first Update of the run starts the fade-in.
        timerTxtColor = new Color(1f, 1f, 1f, 0f);
        bestTimeColor = new Color(0.38f, 0.59f, 1f, 0f);
        textTimerClass.faceColor = timerTxtColor;
    }

    public void StopTimer()
    {
        sceneManagerClass.currentTime = playTime;
        difficultyManagerClass.gameTimerIsOn = false;
        difficultyManagerClass.spawnDebrisOn = false;
        // Re-arming both pending flags lets the next StartTimer fade the timer in again and allows
        // one more best-time notice.
        timerFadeInPending = true;
        bestTimeFadeInPending = true;
        startTimer = false;
        firstPlay = false;
        displayBestTime = false;
        playTime = 0f;
    }


    IEnumerator TextFadeIn()
    {

        textTimerClass.faceColor = timerTxtColorToUse;

        while (true)
        {

            // Alpha rises by 0.01 each frame, so from 0 it reaches 0.4 after about 40 frames; the
            // coroutine then stops itself by name.
            if (timerTxtColorToUse.a < finalTxtAlpha)
            {
                timerTxtColorToUse.a += 0.01f;
                textTimerClass.faceColor = timerTxtColorToUse;
            }
            else
            {


                StopCoroutine("TextFadeIn");
            }
            yield return null;
        }

    }


    IEnumerator DisplayBestTime()
    {
        // The five-second wait runs alongside the fade-in, which is started and not awaited, so
        // the notice holds for five seconds from the start of the fade before fading out.
        bestTimeDisplayObj.SetActive(true);

        StartCoroutine("TextBestTimeFadeIn");

        yield return new WaitForSeconds(5);
        StartCoroutine("TextBestTimeFadeOut");

        StopCoroutine("DisplayBestTime");
    }

    IEnumerator TextBestTimeFadeIn()
    {

        textBestTimeClass.faceColor = bestTimeTextColor;
        textBestTimeClass.outlineColor = bestTimeOutlineColor;

        // The alphas are reset after the first assignment, so each showing climbs from 0 with a
        // fully opaque outline, whatever the last fade-out left.
        bestTimeTextColor.a = 0f;
        bestTimeOutlineColor.a = 1f;

        while (true)
        {

            if (bestTimeTextColor.a < finalTxtAlpha)
            {
                bestTimeTextColor.a += 0.005f;
                textBestTimeClass.faceColor = bestTimeTextColor;
                textBestTimeClass.outlineColor = bestTimeOutlineColor;
            }
            else
            {


                StopCoroutine("TextBestTimeFadeIn");
            }
            yield return null;
        }

    }


    IEnumerator TextBestTimeFadeOut()
    {
        while (true)
        {

            // Face and outline both drop 0.01 per frame; from 0.4 the face reaches 0 after about
            // 40 frames, leaving the outline near 0.6 when the object is hidden.
            if (bestTimeTextColor.a > 0)
            {
                bestTimeTextColor.a -= 0.01f;
                bestTimeOutlineColor.a -= 0.01f;
                textBestTimeClass.faceColor = bestTimeTextColor;
                textBestTimeClass.outlineColor = bestTimeOutlineColor;
            }
            else
            {
                // Once the face is invisible, the loop stops and the object is hidden; the next
                // DisplayBestTime activates it again.
                StopCoroutine("TextBestTimeFadeOut");
                textBestTimeClass.gameObject.SetActive(false);
            }
            yield return null;
        }
    }
}
