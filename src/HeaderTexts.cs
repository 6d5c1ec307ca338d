/*
 * Serializable list of TextMeshPro texts, so header panels can be assigned in the Inspector.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[Serializable]
public class HeaderTexts
{
    public List<TMP_Text> panels;
}
