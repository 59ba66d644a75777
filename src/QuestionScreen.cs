/*
 * Shared yes/no confirmation dialog: callers pass the action to run on yes through the static
 * Show, and the single scene instance keeps it until a button is pressed.
 */
using UnityEngine;

public class QuestionScreen : MonoBehaviour
{
    public delegate void YesButtonCallback();

    public static QuestionScreen m_Instance;
    private YesButtonCallback m_YesCallback;

    void Start()
    {
        m_Instance = this;
        gameObject.SetActive(false);
    }

    void Update()
    {

    }

    public static void Show( YesButtonCallback yesCallback)
    {
        // Until Start has registered the instance, Show does nothing and the action is dropped.
        if (m_Instance == null)
            return;

        m_Instance.m_YesCallback = yesCallback;
        m_Instance.gameObject.SetActive(true);
        m_Instance.gameObject.GetComponent<RectTransform>().SetAsLastSibling();
    }

    public void Hide()
    {
        // Clearing the callback keeps a later yes from running a stale action.
        m_YesCallback = null;
        gameObject.SetActive(false);
    }

    public void ButtonNo()
    {
        Hide();
    }

    public void ButtonYes()
    {
        // Hidden first, so a yes action that shows a new prompt keeps it.
        YesButtonCallback yesCallback = m_YesCallback;
        Hide();
        if(yesCallback != null)
            yesCallback();
    }
}
