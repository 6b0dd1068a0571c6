using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Page controls for a paged list. Pages are 0-based and shown 1-based: the field shows page + 1.
/// Previous, next and a number typed in the field ask for a page through switchPageEvt; the owner
/// answers with UpdateWidget once the page is loaded.
/// </summary>
public class PageJumpWidget : MonoBehaviour
{
    public UnityEvent<int> switchPageEvt = new UnityEvent<int>();
    public InputField pageNoField;
    public Text pagesText;
    public Button prevButton;
    public Button nextButton;

    int page, pages;

    void Awake() {
        prevButton.onClick.AddListener(() => Jump(page - 1));
        nextButton.onClick.AddListener(() => Jump(page + 1));
        pageNoField.onEndEdit.AddListener(s => {
            int p;
            if (int.TryParse(s, out p))
                Jump(p - 1);
        });
    }

    void Jump(int p) {
        if (p >= 0 && p < pages)
            switchPageEvt.Invoke(p);
    }

    public void UpdateWidget(int page, int pages) {
        this.page = page;
        this.pages = pages;
        pageNoField.text = (page + 1).ToString();
        pagesText.text = pages.ToString();
        prevButton.interactable = page > 0;
        nextButton.interactable = page + 1 < pages;
    }
}
