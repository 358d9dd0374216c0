using UnityEngine;
using System;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// Members count from 0, so Null = 5.
    /// </summary>
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
