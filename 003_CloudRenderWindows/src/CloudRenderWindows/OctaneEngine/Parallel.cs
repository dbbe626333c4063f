using Dasync.Collections;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CloudRenderWindows.OctaneEngine
{
    /// <summary>
    /// Provides static methods for parallel programming.
    /// </summary>
    public abstract class Parallel
    {
        /// <summary>
        /// Asynchronously performs the specified action for each element of the given enumerable.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the elements of <paramref name="source" />.
        /// </typeparam>
        /// <param name="source">
        /// An enumerable of source items.
        /// </param>
        /// <param name="parallelOptions">
        /// A object that configures the behavior of this operation.
        /// </param>
        /// <param name="body">
        /// A method delegate to invoke once per iteration.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="source" /> is <see langword="null" />.
        /// -or-
        /// <paramref name="parallelOptions" /> is <see langword="null" />.
        /// -or-
        /// <paramref name="body" /> is <see langword="null" />.
        /// </exception>
        public static Task ForEachAsync<TSource>(IEnumerable<TSource> source,
            ParallelOptions parallelOptions,
            Func<TSource, CancellationToken, ValueTask> body)
        {
            // Argument checks run before any work starts, so a null argument throws at once
            // instead of faulting the returned task.
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (parallelOptions == null)
                throw new ArgumentNullException(nameof(parallelOptions));
            if (body == null)
                throw new ArgumentNullException(nameof(body));

            // The token comes from parallelOptions, not from the library, so the body sees the
            // same token that stops the loop. MaxDegreeOfParallelism caps how many bodies run at
            // once.
            return source.ParallelForEachAsync(
                async (item, _) => await body(item, parallelOptions.CancellationToken),
                parallelOptions.MaxDegreeOfParallelism,
                parallelOptions.CancellationToken);
        }
    }
}
