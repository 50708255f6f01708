/*
 * Links view models into a parent-child tree, so any node can reach the root's service provider
 * and search the whole tree by type. Only children made with CreateChild are linked into the tree.
 * When a node resolves its own Locator, only the root's value is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReactiveUI;

namespace JalviRa.Framework.Mvvm;

public class ServiceViewModel : ReactiveObject
{
    private readonly List<ServiceViewModel> _children = new();
    private ServiceViewModel? _parent;
    private IServiceProvider? _locator;

    protected internal IServiceProvider Locator
    {
        // Resolved once from the root and then cached; throws InvalidOperationException if the
        // root has no locator.
        get => _locator ??= FindLocator();
        init => _locator = value;
    }

    protected T CreateChild<T>()
        where T: ServiceViewModel, new()
    {
        var child = new T
        {
            _parent = this
        };
        _children.Add(child);
        return child;
    }

    protected T? FindInTreeHierarchy<T>()
    {
        var parent = FindTopLevelViewModel();
        var first = EnumerateInTreeHierarchy<T>(parent).FirstOrDefault();
        return first;
    }

    protected IEnumerable<T> EnumerateInTreeHierarchy<T>()
    {
        var parent = FindTopLevelViewModel();
        return EnumerateInTreeHierarchy<T>(parent);
    }

    /// <summary>
    /// Depth-first, with each node before its children: a root R with children A (which has child
    /// C) and B yields R, A, C, B.
    /// </summary>
    private IEnumerable<T> EnumerateInTreeHierarchy<T>(ServiceViewModel parent)
    {
        if (parent is T item)
        {
            yield return item;
        }

        foreach (var child in parent._children)
        {
            foreach (var childItem in EnumerateInTreeHierarchy<T>(child))
            {
                yield return childItem;
            }
        }
    }

    private IServiceProvider FindLocator()
    {
        var viewModel = FindTopLevelViewModel();
        return viewModel._locator
               ?? throw new InvalidOperationException("No service locator found.");
    }

    private ServiceViewModel FindTopLevelViewModel()
    {
        for (ServiceViewModel? viewModel = _parent;
             viewModel is not null;
             viewModel = viewModel._parent)
        {
            if (viewModel._parent is null)
            {
                return viewModel;
            }
        }

        // A node without a parent is its own root.
        return this;
    }
}
