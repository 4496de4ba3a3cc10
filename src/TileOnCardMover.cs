/*
 * Keeps dummy card objects pinned above their target tiles. Dummies are stored by tile order
 * number, and each frame every stored dummy is moved to its tile's world position and then raised
 * 50 units in local space.
 */
using UnityEngine;
using Client;
using Client.Data.Chaos;
using Client.Enum;
using System.Collections.Generic;
using Client.Structure;

public class TileOnCardMover : MonoBehaviour
{
    public MonsterCardHandler cardHandler;
    public ChaosMapTileHandler tileHandler;
    public bool isSetCard = false;
    Dictionary<uint, ChaosDummyCard> dummyDict = new Dictionary<uint, ChaosDummyCard>();

    public void AddCardOnTile(ChaosDummyCard dummy)
    {
        // Dictionary.Add throws when that tile order number already has a dummy, so an existing
        // entry must be removed first.
        dummyDict.Add(dummy.TargetTileHandler.OrderNo, dummy);
    }

    public void Remove(uint orderNo)
    {
        if (dummyDict.ContainsKey(orderNo))
        {
            dummyDict.Remove(orderNo);
        }
    }

    public void ResetAllDummy()
    {
        dummyDict.Clear();
    }

    void Update()
    {
        if (dummyDict.Count == 0)
        {
            return;
        }

        foreach (var dummy in dummyDict.Values)
        {
            dummy.DummyObj.transform.position = dummy.TargetTileHandler.transform.position;
            // The offset is applied right after copying the tile position each frame, so it never
            // accumulates.
            dummy.DummyObj.transform.localPosition = new Vector3(dummy.DummyObj.transform.localPosition.x, dummy.DummyObj.transform.localPosition.y + 50f, dummy.DummyObj.transform.localPosition.z);
        }
    }
}
