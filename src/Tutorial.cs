using UnityEngine;

/// <summary>
/// The tutorial's pages are its child objects, all hidden at first and shown one at a time by Next.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public void Next()
    {
        int showing = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                showing = i;
            }
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // After the last page the tutorial closes, so the next opening starts from the first page.
        if (showing == transform.childCount - 1)
        {
            gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(showing + 1).gameObject.SetActive(true);
        }
    }
}
