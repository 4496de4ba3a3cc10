/*
 * Gold and items won; the more-reward reply leaves ItemList holding one card.
 */
using System.Collections.Generic;
using Client.Structure;

public class RewardInfo
{
    public uint Gold;
    public List<RewardItemInfoBase> ItemList = new List<RewardItemInfoBase>();
}
