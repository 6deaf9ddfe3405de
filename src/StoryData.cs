using System;
using System.Collections.Generic;

/// <summary>
/// The stash: lists of stored items, saved as JSON by FileIO.
/// </summary>
[Serializable]
public class StoryData
{
    public List<List<ItemSave>> inventoryItem;

    [Serializable]
    public class ItemSave
    {
        public string component;
        public string property;
    }
}
