/*
 * Holds the items that a diff update added, removed or moved, each copied into an immutable array.
 * The implicit bool conversion returns HasChanged, so a result can be tested directly in an if.
 * Builder records items in call order and Build takes a snapshot of them. Build does not clear the
 * builder, so later Builds include the earlier items too.
 */
using System.Collections.Immutable;

namespace JalviRa.Utils.ComponentModel;

public sealed class DiffUpdateResult<T>
{
    public DiffUpdateResult(IList<T> added, IList<T> removed, IList<T> moved)
    {
        Added = added.ToImmutableArray();
        Removed = removed.ToImmutableArray();
        Moved = moved.ToImmutableArray();
    }

    public ImmutableArray<T> Added { get; }
    public ImmutableArray<T> Removed { get; }
    public ImmutableArray<T> Moved { get; }

    public bool HasChanged => Added.Length > 0 || Removed.Length > 0 || Moved.Length > 0;

    public static implicit operator bool(DiffUpdateResult<T> result) => result.HasChanged;

    public class Builder
    {
        private readonly List<T> _added = new();
        private readonly List<T> _removed = new();
        private readonly List<T> _moved = new();

        public void Add(T item) => _added.Add(item);
        public void Remove(T item) => _removed.Add(item);
        public void Move(T item) => _moved.Add(item);

        public DiffUpdateResult<T> Build() => new(_added, _removed, _moved);
    }
}
