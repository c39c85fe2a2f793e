/*
 * Shows every child Image when this object is enabled and hides them all when it is disabled, by
 * setting alpha to 1 or 0 instantly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ImageGroupController : MonoBehaviour
{
    private List<Image> _images;
    private Color _color;
    private Boolean quitInProgress;
    
    private void Awake()
    {
        // Only children active at Awake are cached, because GetComponentsInChildren without true
        // skips inactive ones.
        _images = new List<Image>(GetComponentsInChildren<Image>());
        _images.ForEach((o)=>{SetAlpha(ref o, 0);});
    }
    
    void OnEnable()
    {
        _images.ForEach((o)=>{ SetAlpha(ref o, 1);});
    }

    void OnDisable()
    {
        // Skipped during shutdown, when OnApplicationQuit runs before the disable callbacks.
        if (quitInProgress)
        {
            return;
        }

        _images.ForEach((o)=>{ SetAlpha(ref o, 0);});
    }

    private void SetAlpha(ref Image image , float alpha)
    {
        _color = image.color;
        _color.a = alpha;
        image.color = _color;
    }

    void OnApplicationQuit()
    {
        quitInProgress = true;
    }
}
