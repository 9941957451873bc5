// Stand-in for Entitas' matchers: all-of / any-of / none-of component index sets, compared by value.
using System.Collections.Generic;
using System.Linq;

namespace Entitas
{
    public interface IMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface INoneOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity
    {
    }

    public interface IAnyOfMatcher<TEntity> : INoneOfMatcher<TEntity> where TEntity : class, IEntity
    {
        INoneOfMatcher<TEntity> NoneOf(params int[] indices);
        INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers);
    }

    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : class, IEntity
    {
        IAnyOfMatcher<TEntity> AnyOf(params int[] indices);
        IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers);
    }

    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] _allOf;
        int[] _anyOf;
        int[] _noneOf;

        public string[] componentNames { get; set; }

        public int[] indices => Distinct((_allOf ?? new int[0]).Concat(_anyOf ?? new int[0]).Concat(_noneOf ?? new int[0]));

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) => new Matcher<TEntity> { _allOf = Distinct(indices) };

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) => AllOf(Merge(matchers));

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices) => new Matcher<TEntity> { _anyOf = Distinct(indices) };

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers) => AnyOf(Merge(matchers));

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params int[] indices)
        {
            _anyOf = Distinct(indices);
            return this;
        }

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params IMatcher<TEntity>[] matchers) => ((IAllOfMatcher<TEntity>)this).AnyOf(Merge(matchers));

        public INoneOfMatcher<TEntity> NoneOf(params int[] indices)
        {
            _noneOf = Distinct(indices);
            return this;
        }

        public INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers) => NoneOf(Merge(matchers));

        public bool Matches(TEntity entity)
        {
            return (_allOf == null || entity.HasComponents(_allOf))
                && (_anyOf == null || entity.HasAnyComponent(_anyOf))
                && (_noneOf == null || !entity.HasAnyComponent(_noneOf));
        }

        public override bool Equals(object obj)
        {
            return obj is Matcher<TEntity> other && Same(_allOf, other._allOf) && Same(_anyOf, other._anyOf) && Same(_noneOf, other._noneOf);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (var set in new[] { _allOf, _anyOf, _noneOf })
            {
                hash = hash * 31 + (set == null ? -1 : set.Length);
                if (set != null)
                    foreach (var index in set)
                        hash = hash * 31 + index;
            }
            return hash;
        }

        static int[] Distinct(IEnumerable<int> indices) => indices.Distinct().OrderBy(i => i).ToArray();

        /// <summary>
        /// Every index of every matcher is taken, so AllOf(m1, m2) with m2 holding two indices
        /// yields all three; Entitas instead throws a MatcherException unless each matcher has
        /// exactly one index, and it copies componentNames from the matchers, which this stub
        /// leaves unset.
        /// </summary>
        static int[] Merge(IMatcher<TEntity>[] matchers) => matchers.SelectMany(m => m.indices).ToArray();

        static bool Same(int[] a, int[] b) => a == null ? b == null : b != null && a.SequenceEqual(b);
    }
}
