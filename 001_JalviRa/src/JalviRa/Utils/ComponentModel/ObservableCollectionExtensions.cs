/*
 * Updates an observable collection in place to match a new sequence and reports what changed.
 * Items are matched by a key, which must be unique within each list or ToDictionary throws. Old
 * items with no match in the new list are removed first. Then the new list is walked in order, and
 * each matched old item is moved to index i or each new item is inserted there. Matched items keep
 * the old instance in the collection. Example: old A,B,C and new C,A,D remove B, move C to 0 and
 * insert D at 2, giving C,A,D.
 */
namespace JalviRa.Utils.ComponentModel;

public static class ObservableCollectionExtensions
{
    public static DiffUpdateResult<T> UpdateIfChanged<T>(this Framework.Mvvm.ObservableCollection<T> collection, IEnumerable<T> newItems)
    {
        return UpdateIfChanged<T, T>(collection, newItems, x => x);
    }

    public static DiffUpdateResult<T> UpdateIfChanged<T, TKey>(this Framework.Mvvm.ObservableCollection<T> collection, IEnumerable<T> newItems, Func<T, TKey> equalityKeySelector)
    {
        var diffUpdateResultBuilder = new DiffUpdateResult<T>.Builder();

        var oldList = collection.ToList();
        var newList = newItems.ToList();

        // 性能优化，提前计算，减少重复 key 计算
        var oldKeyValues = oldList.ToDictionary(equalityKeySelector, x => x);
        var newKeyValues = newList.ToDictionary(equalityKeySelector, x => x);

        var removedKeys = new List<TKey>();
        foreach (var (key, value) in oldKeyValues)
        {
            if (!newKeyValues.ContainsKey(key))
            {
                removedKeys.Add(key);
                diffUpdateResultBuilder.Remove(value);
            }
        }
        collection.RemoveAll(removedKeys.Select(x => oldKeyValues[x]));
        foreach (var key in removedKeys)
        {
            oldKeyValues.Remove(key);
        }


        for (var i = 0; i < newList.Count; i++)
        {
            var item = newList[i];
            var key = equalityKeySelector(item);
            if (oldKeyValues.TryGetValue(key, out var oldItem))
            {
                var oldIndex = collection.IndexOf(oldItem);
                if (oldIndex != i)
                {
                    collection.Move(oldIndex, i);
                    // Records the instance from the new list, while the collection keeps the old
                    // one.
                    diffUpdateResultBuilder.Move(item);
                }
            }
            else
            {
                collection.Insert(i, item);
                diffUpdateResultBuilder.Add(item);
            }
        }

        return diffUpdateResultBuilder.Build();
    }

}
