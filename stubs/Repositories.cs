// Stand-in for the repositories of Volo.Abp.EntityFrameworkCore and Volo.Abp.Dapper, which NuGet
// does not serve here. With no unit of work, an insert or update is saved when the call ends.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Linq;

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    /// <summary>
    /// A repository of TEntity on the scope's DbContext.
    /// </summary>
    public abstract class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>
        where TDbContext : IEfCoreDbContext
        where TEntity : class, IEntity<TKey>
    {
        private readonly IDbContextProvider<TDbContext> _dbContextProvider;

        protected EfCoreRepository(IDbContextProvider<TDbContext> dbContextProvider)
        {
            _dbContextProvider = dbContextProvider;
        }

        private IServiceProvider ServiceProvider => ((DbContextProvider<TDbContext>)_dbContextProvider).ServiceProvider;

        public IDataFilter DataFilter => ServiceProvider.GetRequiredService<IDataFilter>();

        public IAsyncQueryableExecuter AsyncExecuter => ServiceProvider.GetRequiredService<IAsyncQueryableExecuter>();

        public virtual async Task<IQueryable<TEntity>> GetQueryableAsync()
        {
            return (await _dbContextProvider.GetDbContextAsync()).Set<TEntity>();
        }

        public virtual Task<IQueryable<TEntity>> WithDetailsAsync() => GetQueryableAsync();

        public virtual async Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            var query = includeDetails ? await WithDetailsAsync() : await GetQueryableAsync();
            // A missing id throws AbpException in this stub, whereas ABP's repository throws
            // EntityNotFoundException.
            return await query.FirstOrDefaultAsync(e => e.Id!.Equals(id), cancellationToken)
                ?? throw new AbpException($"There is no {typeof(TEntity).Name} with the id {id}.");
        }

        public virtual async Task<List<TEntity>> GetListAsync(bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            var query = includeDetails ? await WithDetailsAsync() : await GetQueryableAsync();
            return await query.ToListAsync(cancellationToken);
        }

        /// <summary>
        /// This stub saves at once whatever autoSave says; in ABP, with autoSave false, the insert
        /// is saved only when the unit of work completes.
        /// </summary>
        public virtual async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var dbContext = await _dbContextProvider.GetDbContextAsync();
            dbContext.Set<TEntity>().Add(entity);
            await dbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }

        /// <summary>
        /// As with InsertAsync here, autoSave is ignored and the change is saved at once, unlike
        /// ABP.
        /// </summary>
        public virtual async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var dbContext = await _dbContextProvider.GetDbContextAsync();
            dbContext.Set<TEntity>().Update(entity);
            await dbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }
    }
}

namespace Volo.Abp.Domain.Repositories.Dapper
{
    /// <summary>
    /// Gives Dapper the connection, and the current transaction if any, of the scope's DbContext.
    /// </summary>
    public abstract class DapperRepository<TDbContext> where TDbContext : IEfCoreDbContext
    {
        private readonly IDbContextProvider<TDbContext> _dbContextProvider;

        protected DapperRepository(IDbContextProvider<TDbContext> dbContextProvider)
        {
            _dbContextProvider = dbContextProvider;
        }

        public IAbpLazyServiceProvider LazyServiceProvider =>
            ((DbContextProvider<TDbContext>)_dbContextProvider).ServiceProvider.GetRequiredService<IAbpLazyServiceProvider>();

        public async Task<IDbConnection> GetDbConnectionAsync()
        {
            return (await _dbContextProvider.GetDbContextAsync()).Database.GetDbConnection();
        }

        public async Task<IDbTransaction?> GetDbTransactionAsync()
        {
            return (await _dbContextProvider.GetDbContextAsync()).Database.CurrentTransaction?.GetDbTransaction();
        }
    }
}
