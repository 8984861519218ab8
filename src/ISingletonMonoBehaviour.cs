/*
 * Internal interface that exposes a read-only flag telling whether an object is a singleton.
 */
using UnityEngine;

interface ISingletonMonoBehaviour
{
    bool isSingletonObject {get;}
}
