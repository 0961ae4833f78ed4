/*
 * Builds one page marker per ScrollPanelManager screen by cloning PageMarker under its parent.
 * Only the current page's dot, each marker's first child, is shown. That dot is updated whenever
 * the panel raises onSnapStep while this component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinPages : MonoBehaviour
{
    public GameObject PageMarker;
    public ScrollPanelManager ScrollPanelManager;

    List<GameObject> _markers = new List<GameObject>();
    List<GameObject> _dots = new List<GameObject>();

    private void Start()
    {
        _markers.Add(PageMarker);
        _dots.Add(PageMarker.transform.GetChild(0).gameObject);

        if (ScrollPanelManager.IndexCount > 1)
        {
            // The original PageMarker already counts as the first page, so IndexCount - 1 clones
            // are made. With 3 screens this gives markers 0, 1 and 2.
            for (int i = 0; i < ScrollPanelManager.IndexCount - 1; i++)
            {
                var g = Instantiate(PageMarker, PageMarker.transform.parent);
                _markers.Add(g);
                _dots.Add(g.transform.GetChild(0).gameObject);
            }
        }
        for (int i = 0; i < _dots.Count; i++)
        {
            _dots[i].SetActive(ScrollPanelManager.SelectedIndex == i);
        }
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable means a disabled pager gets no index
        // changes.
        ScrollPanelManager.onSnapStep += IndexChanged;
    }

    private void OnDisable()
    {
        ScrollPanelManager.onSnapStep -= IndexChanged;
    }

    private void IndexChanged(int index)
    {
        foreach (var dot in _dots)
        {
            dot.SetActive(false);
        }

        // Out-of-range indexes clamp to the nearest dot. With 3 dots, index -1 lights dot 0 and
        // index 5 lights dot 2.
        if(index < 0)
        {
            _dots[0].SetActive(true);
        }
        else if(index > _dots.Count - 1)
        {
            _dots[_dots.Count - 1].SetActive(true);
        }
        else
        {
            _dots[index].SetActive(true);
        }
    }

    private void Update()
    {
    }
}
