/*
 * Each test instance starts its own ABP application on the module with MySQL and in-memory
 * settings. Only on the first start of the run does it drop and recreate the schema. It hands out
 * scopes set to a chosen tenant and disposes all of them before shutting the application down.
 * Parallel runs are off for the assembly, since every test shares the one database and the static
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;
using Xunit;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalvotia.Ics.Gbjl;

[DependsOn(typeof(GbjlEntityFrameworkCoreModule))]
public class GbjlTestModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpDbContextOptions>(options => options.UseMySQL());
        context.Services.AddFakeLogging();
    }
}

/// <summary>
/// Starts the module in an ABP application on the test database gbjl_test of the MariaDB stand-in,
/// whose schema is made anew once a run.
/// </summary>
public abstract class GbjlTestBase : IAsyncLifetime
{
    /// <summary>
    /// Static, so it holds across test classes and instances; tests run one at a time, so no two
    /// starts race on it.
    /// </summary>
    private static bool _schemaCreated;
    private readonly List<IServiceScope> _scopes = new();
    private IAbpApplicationWithInternalServiceProvider _application = null!;

    public async Task InitializeAsync()
    {
        _application = await AbpApplicationFactory.CreateAsync<GbjlTestModule>(options =>
            options.Services.ReplaceConfiguration(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["ConnectionStrings:Gbjl"] = "Server=localhost;Database=gbjl_test;User=gbjl;Password=gbjl",
                ["Abp:Telemetry:IsEnabled"] = "false"
            }).Build()));
        await _application.InitializeAsync();
        if (!_schemaCreated)
        {
            var database = Scope().GetRequiredService<GbjlDbContext>().Database;
            await database.EnsureDeletedAsync();
            await database.EnsureCreatedAsync();
            _schemaCreated = true;
        }
    }

    /// <summary>
    /// A new scope, so a new DbContext, working for the given tenant.
    /// </summary>
    protected IServiceProvider Scope(Guid? tenantId = null)
    {
        var scope = _application.ServiceProvider.CreateScope();
        _scopes.Add(scope);
        // The result of Change is discarded, so the tenant stays set for the scope's whole life; a
        // null tenantId means the host.
        scope.ServiceProvider.GetRequiredService<ICurrentTenant>().Change(tenantId);
        return scope.ServiceProvider;
    }

    public async Task DisposeAsync()
    {
        _scopes.ForEach(scope => scope.Dispose());
        await _application.ShutdownAsync();
        _application.Dispose();
    }
}
