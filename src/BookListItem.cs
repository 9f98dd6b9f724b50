using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One book of the home screen's list. The chosen one stands a little larger.
/// </summary>
public class BookListItem : MonoBehaviour
{
    public Image imageBook;
    public Image imageKey;
    public Button btnSelect;

    public void selected(bool select)
    {
        if (select) {
            transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        } else {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
