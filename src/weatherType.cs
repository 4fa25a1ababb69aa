/*
 * Weather kinds with fixed numeric values: zero is Null, then snow, rain and leaf.
 */
using UnityEngine;

public enum weatherType
{
    Null = 0,
    Snow = 1,
    Rain = 2,
    Leaf = 3,
}
