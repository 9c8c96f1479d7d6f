/*
 * Ending screen on a CanvasGroup, hidden at Awake. Each public outcome method shows the panel and
 * turns on the matching set of text objects. The escape endings cover with or without the cat,
 * engine repaired or not, and the elapsed time. The black hole ending blanks the time. GameManager
 * guards the escape endings with its ended flag, and the ship guards its call with its
 * death-finished flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPanel : MonoBehaviour
{
    public Text escapeText;
    public Text withCatText;
    public Text noCatText;
    public Text timeText;
    public Text blackHoleText;
    public Text engineText;
    public Text noEngineText;


    private CanvasGroup canvasGroup;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        Hide();
    }

    private void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }


    public void WinWithCat()
    {
        Show();

        escapeText.gameObject.SetActive(true);
        blackHoleText.gameObject.SetActive(false);

        withCatText.gameObject.SetActive(true);
        noCatText.gameObject.SetActive(false);

        engineText.gameObject.SetActive(GameManager.instance.engine.isRepaired);
        noEngineText.gameObject.SetActive(!GameManager.instance.engine.isRepaired);

        timeText.text = GetTime();
    }

    public void WinNoCat()
    {
        Show();

        escapeText.gameObject.SetActive(true);
        blackHoleText.gameObject.SetActive(false);

        withCatText.gameObject.SetActive(false);
        noCatText.gameObject.SetActive(true);

        // Only the no-cat win plays a sound here.
        SoundManager.instance.PlayCatFail();

        engineText.gameObject.SetActive(GameManager.instance.engine.isRepaired);
        noEngineText.gameObject.SetActive(!GameManager.instance.engine.isRepaired);

        timeText.text = GetTime();
    }

    public void BlackHole()
    {
        Show();

        escapeText.gameObject.SetActive(false);
        blackHoleText.gameObject.SetActive(true);

        withCatText.gameObject.SetActive(false);
        noCatText.gameObject.SetActive(false);

        engineText.gameObject.SetActive(false);
        noEngineText.gameObject.SetActive(false);

        timeText.text = "";
    }

    /// <summary>
    /// Minutes are whole sixties of the time since the scene loaded, and seconds are the remainder
    /// padded to two digits. For example, 125.7 s gives 2 and 5, shown as "2:05".
    /// </summary>
    private string GetTime()
    {
        float timeFloat = Time.timeSinceLevelLoad;
        int minutes = Mathf.FloorToInt(timeFloat / 60f);
        int seconds = Mathf.FloorToInt(timeFloat % 60f);

        return minutes + ":" + seconds.ToString("00");
    }

}
