/*
 * Implementers expose state as a Hashtable and accept a replacement Hashtable.
 */
using UnityEngine;
using System.Collections;

public interface INetworkSerializable {
    Hashtable GetInfo();
    void SetInfo(Hashtable newInfo);
}
