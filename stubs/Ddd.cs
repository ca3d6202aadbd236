// Stand-in for Volo.Abp.Ddd.Domain and Volo.Abp.Guids, which NuGet does not serve here: the entity
// and repository contracts that the module's types build on.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Domain.Entities
{
    public interface IEntity<TKey>
    {
        TKey Id { get; }
    }

    /// <summary>
    /// An entity with a key of type TKey.
    /// </summary>
    public abstract class Entity<TKey> : IEntity<TKey>
    {
        public TKey Id { get; set; } = default!;
    }
}

namespace Volo.Abp.Domain.Repositories
{
    /// <summary>
    /// The repository calls the module's callers make; inserts and updates are saved at once.
    /// </summary>
    public interface IRepository<TEntity, TKey> where TEntity : class, IEntity<TKey>
    {
        Task<IQueryable<TEntity>> WithDetailsAsync();

        Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default);

        Task<List<TEntity>> GetListAsync(bool includeDetails = false, CancellationToken cancellationToken = default);

        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);
    }
}

namespace Volo.Abp.Linq
{
    /// <summary>
    /// Runs LINQ queries asynchronously on the provider the query belongs to.
    /// </summary>
    public interface IAsyncQueryableExecuter
    {
        Task<bool> AnyAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default);

        Task<T?> FirstOrDefaultAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default);
    }
}

namespace Volo.Abp.Guids
{
    /// <summary>
    /// Makes Guids for new entities; the module names it but makes none.
    /// </summary>
    public interface IGuidGenerator
    {
    }
}
