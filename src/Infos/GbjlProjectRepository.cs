/*
 * Repository for GbjlProject on the shared IGbjlDbContext. Its WithDetailsAsync goes through
 * IncludeDetails, which adds no related data, so detailed and plain project queries load the same
 * columns. GetTenantListAsync is its only added member.
 */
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
        /// Returns projects of every tenant. The filter stays off until the list has been
        /// read.
        /// </summary>
        public virtual async Task<List<GbjlProject>> GetTenantListAsync(bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            using (DataFilter.Disable<IMultiTenant>())
            {
                // With includeDetails true the base method builds on WithDetailsAsync; with false
                // it uses the plain queryable.
                return await base.GetListAsync(includeDetails, cancellationToken);
            }
        }
    }
}
