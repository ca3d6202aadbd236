// Stand-in for Volo.Abp.EntityFrameworkCore and Volo.Abp.EntityFrameworkCore.MySQL, which NuGet does
// not serve here: DbContexts on EF Core with the tenant and soft-delete query filters, their
// registration by connection string name, and the MySQL provider (Pomelo).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.Linq;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.EntityFrameworkCore
{
    /// <summary>
    /// Registers what the DbContexts and repositories take from the container.
    /// </summary>
    public class AbpEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddTransient(typeof(IDbContextProvider<>), typeof(DbContextProvider<>));
            context.Services.AddScoped<IDataFilter, DataFilter>();
            context.Services.AddScoped<ICurrentTenant, CurrentTenant>();
            context.Services.AddSingleton<IAsyncQueryableExecuter, EfCoreAsyncQueryableExecuter>();
        }
    }

    public interface IEfCoreDbContext
    {
        DatabaseFacade Database { get; }

        DbSet<TEntity> Set<TEntity>() where TEntity : class;

        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Hides IMultiTenant rows of other tenants and ISoftDelete rows flagged deleted, each while its
    /// data filter is on; both are read again at each query.
    /// </summary>
    public abstract class AbpDbContext<TDbContext> : DbContext, IEfCoreDbContext where TDbContext : DbContext
    {
        protected AbpDbContext(DbContextOptions<TDbContext> options)
            : base(options)
        {
        }

        protected bool IsMultiTenantFilterEnabled => this.GetService<IDataFilter>().IsEnabled<IMultiTenant>();

        protected bool IsSoftDeleteFilterEnabled => this.GetService<IDataFilter>().IsEnabled<ISoftDelete>();

        protected Guid? CurrentTenantId => this.GetService<ICurrentTenant>().Id;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            var configureFilters = typeof(AbpDbContext<TDbContext>).GetMethod(nameof(ConfigureFilters), BindingFlags.Instance | BindingFlags.NonPublic)!;
            foreach (var entityType in modelBuilder.Model.GetEntityTypes().ToList())
            {
                configureFilters.MakeGenericMethod(entityType.ClrType).Invoke(this, new object[] { modelBuilder });
            }
        }

        private void ConfigureFilters<TEntity>(ModelBuilder modelBuilder) where TEntity : class
        {
            Expression<Func<TEntity, bool>>? filter = null;
            if (typeof(IMultiTenant).IsAssignableFrom(typeof(TEntity)))
            {
                filter = e => !IsMultiTenantFilterEnabled || EF.Property<Guid?>(e, nameof(IMultiTenant.TenantId)) == CurrentTenantId;
            }

            if (typeof(ISoftDelete).IsAssignableFrom(typeof(TEntity)))
            {
                Expression<Func<TEntity, bool>> softDelete = e => !IsSoftDeleteFilterEnabled || !EF.Property<bool>(e, nameof(ISoftDelete.IsDeleted));
                filter = filter == null
                    ? softDelete
                    : Expression.Lambda<Func<TEntity, bool>>(
                        Expression.AndAlso(filter.Body, ReplacingExpressionVisitor.Replace(softDelete.Parameters[0], filter.Parameters[0], softDelete.Body)),
                        filter.Parameters);
            }

            if (filter != null)
            {
                modelBuilder.Entity<TEntity>().HasQueryFilter(filter);
            }
        }
    }

    public interface IDbContextProvider<TDbContext> where TDbContext : IEfCoreDbContext
    {
        Task<TDbContext> GetDbContextAsync();
    }

    /// <summary>
    /// Gives the scope's one DbContext. It carries the scope's services, from which the repositories
    /// take what ABP would inject into their properties. Like a unit of work that opens its
    /// connection or transaction first, it hands the context over only after an await.
    /// </summary>
    public class DbContextProvider<TDbContext> : IDbContextProvider<TDbContext> where TDbContext : IEfCoreDbContext
    {
        public IServiceProvider ServiceProvider { get; }

        public DbContextProvider(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public async Task<TDbContext> GetDbContextAsync()
        {
            await Task.Yield();
            return ServiceProvider.GetRequiredService<TDbContext>();
        }
    }

    /// <summary>
    /// Says how a DbContext connects, given its connection string.
    /// </summary>
    public class AbpDbContextOptions
    {
        internal Action<DbContextOptionsBuilder, string>? Configurer { get; set; }
    }

    public static class AbpDbContextOptionsMySQLExtensions
    {
        public static void UseMySQL(this AbpDbContextOptions options)
        {
            options.Configurer = (builder, connectionString) => builder.UseMySql(connectionString, ServerVersion.AutoDetect(connectionString));
        }
    }

    /// <summary>
    /// Collects the custom repositories of a DbContext.
    /// </summary>
    public class AbpDbContextRegistrationOptions
    {
        private readonly IServiceCollection _services;

        public AbpDbContextRegistrationOptions(IServiceCollection services)
        {
            _services = services;
        }

        /// <summary>
        /// Registers TRepository under each interface it implements.
        /// </summary>
        public void AddRepository<TEntity, TRepository>() where TRepository : class
        {
            foreach (var serviceType in typeof(TRepository).GetInterfaces())
            {
                _services.AddTransient(serviceType, typeof(TRepository));
            }
        }
    }

    public static class AbpEfCoreServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the DbContext, on the connection string its [ConnectionStringName] names (else
        /// Default), as itself and as each of its own interfaces.
        /// </summary>
        public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services, Action<AbpDbContextRegistrationOptions>? optionsBuilder = null)
            where TDbContext : AbpDbContext<TDbContext>
        {
            optionsBuilder?.Invoke(new AbpDbContextRegistrationOptions(services));
            services.AddDbContext<TDbContext>((serviceProvider, builder) =>
            {
                var configuration = serviceProvider.GetRequiredService<IConfiguration>();
                var name = typeof(TDbContext).GetCustomAttribute<ConnectionStringNameAttribute>()?.Name ?? "Default";
                var connectionString = configuration.GetConnectionString(name) ?? configuration.GetConnectionString("Default");
                serviceProvider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.Configurer!(builder, connectionString!);
            });
            foreach (var serviceType in typeof(TDbContext).GetInterfaces().Where(t => t != typeof(IEfCoreDbContext) && typeof(IEfCoreDbContext).IsAssignableFrom(t)))
            {
                services.AddScoped(serviceType, serviceProvider => serviceProvider.GetRequiredService<TDbContext>());
            }

            return services;
        }
    }

    public class EfCoreAsyncQueryableExecuter : IAsyncQueryableExecuter
    {
        public Task<bool> AnyAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default)
            => queryable.AnyAsync(cancellationToken);

        public Task<T?> FirstOrDefaultAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default)
            => queryable.FirstOrDefaultAsync(cancellationToken);
    }
}

namespace Volo.Abp.EntityFrameworkCore.Modeling
{
    public static class AbpEntityTypeBuilderExtensions
    {
        /// <summary>
        /// ABP maps its base-class properties here; the module's entities have none that EF's own
        /// conventions don't already map.
        /// </summary>
        public static void ConfigureByConvention(this EntityTypeBuilder b)
        {
        }
    }
}
