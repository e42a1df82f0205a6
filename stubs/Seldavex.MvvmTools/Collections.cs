// Stand-in for the collections of the maker's Seldavex.MvvmTools toolkit, which cannot be had
// here: only the members that Common.SettingsUi calls, written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Seldavex.MvvmTools.Collections.Interfaces;

namespace Seldavex.MvvmTools.Collections.Interfaces
{
    public interface IObservableCollection<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        void Add(T item);

        bool Remove(T item);
    }
}

namespace Seldavex.MvvmTools.Collections
{
    public class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, IObservableCollection<T>
    {
    }

    /// <summary>
    /// Read-only live view over its sources: any change of a source is raised as a reset. A null
    /// source reads as empty.
    /// </summary>
    public abstract class ObservableView<TSource, T> : IObservableCollection<T>
    {
        private readonly IObservableCollection<TSource>[] m_sources;

        protected ObservableView(IObservableCollection<TSource>[] sources)
        {
            m_sources = sources.Where(source => source != null).ToArray();
            foreach (IObservableCollection<TSource> source in m_sources)
                source.CollectionChanged += (sender, args) => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IEnumerator<T> GetEnumerator() => m_sources.SelectMany(source => source).Cast<T>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(T item) => throw new NotSupportedException();

        public bool Remove(T item) => throw new NotSupportedException();
    }

    public class CastObservableCollection<TSource, TResult> : ObservableView<TSource, TResult>
    {
        public CastObservableCollection(IObservableCollection<TSource> source)
            : base(new[] { source })
        {
        }
    }

    /// <summary>
    /// The items of each source in turn.
    /// </summary>
    public class MergingObservableCollection<T> : ObservableView<T, T>
    {
        public MergingObservableCollection(params IObservableCollection<T>[] sources)
            : base(sources)
        {
        }
    }
}
