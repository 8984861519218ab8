/*
 * Keeps a duplicate-free list of UILabel components; the first instance to be enabled becomes the
 * static Singleton, and enabling any instance sets Active to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabelManager : MonoBehaviour {

    public List<UILabel> _uilabels = new List<UILabel>();


    public static bool Active;
    public static UILabelManager Singleton;

    public void OnEnable()
    {
        if (Singleton == null)
        {
            Singleton = this;
        }

        Active = true;
    }

    public void Add(UILabel label)
    {
        if (!_uilabels.Contains(label))
        {
            _uilabels.Add(label);

        }

    }

    public void Remove(UILabel label)
    {
        _uilabels.Remove(label);
    }

}
