// Working replacement for the paging scroll-rect UI script that Skin uses: Init lays the pages
// (the children of Content) one page width apart and shows the first; each frame the page nearest
// to where the content has been dragged becomes _currentPage and the content snaps to it.
using System;
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
    public int _currentPage;

    RectTransform content;
    float pageWidth;
    int pageCount;

    public void Init()
    {
        content = transform.Find("Content").GetComponent<RectTransform>();
        pageWidth = GetComponent<RectTransform>().sizeDelta.x;
        pageCount = content.childCount;
        for (int i = 0; i < pageCount; i++)
        {
            content.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(i * pageWidth, 0);
        }
        _currentPage = 0;
        content.anchoredPosition = new Vector2(0, 0);
    }

    void Update()
    {
        if (pageCount == 0)
        {
            return;
        }
        _currentPage = Math.Clamp((int)Math.Round(-content.anchoredPosition.x / pageWidth), 0, pageCount - 1);
        content.anchoredPosition = new Vector2(-_currentPage * pageWidth, content.anchoredPosition.y);
    }
}
