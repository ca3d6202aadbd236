using System;
using System.Collections.Generic;
using System.Linq;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;

namespace Zalvotia.Ics.Gbjl.Infos
{
    /// <summary>
    /// Repository for GbjlProject. It adds a query that reads projects across tenants.
    /// </summary>
    public class GbjlProjectRepository : EfCoreRepository<IGbjlDbContext, GbjlProject, Guid>, IGbjlProjectRepository
    {
        public GbjlProjectRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        public override async Task<IQueryable<GbjlProject>> WithDetailsAsync()
        {
            return (await GetQueryableAsync()).IncludeDetails();
        }



        /// <summary>
        /// Returns projects of every tenant. The filter stays off only until the list task is
        /// returned, not while it runs.
        /// </summary>
        public virtual Task<List<GbjlProject>> GetTenantListAsync(bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            using (DataFilter.Disable<IMultiTenant>())
            {
                return base.GetListAsync(includeDetails, cancellationToken);
            }
        }
    }
}
