/*
 * Repository for GbjlSection on the shared IGbjlDbContext. WithDetailsAsync runs through
 * IncludeDetails, so any detail query, including GetTenantListAsync with includeDetails true,
 * loads each section's Project. GetTenantListAsync is the one method that reads past tenant
 * boundaries.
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
    public class GbjlSectionRepository : EfCoreRepository<IGbjlDbContext, GbjlSection, Guid>, IGbjlSectionRepository
    {
        public GbjlSectionRepository(IDbContextProvider<IGbjlDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        public override async Task<IQueryable<GbjlSection>> WithDetailsAsync()
        {
            return (await GetQueryableAsync()).IncludeDetails();
        }



        /// <summary>
        /// Returns sections of every tenant. The filter stays off until the list has been
        /// read.
        /// </summary>
        public virtual async Task<List<GbjlSection>> GetTenantListAsync(bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            using (DataFilter.Disable<IMultiTenant>())
            {
                // includeDetails true makes the base method start from WithDetailsAsync and join
                // Project; false uses the plain queryable.
                return await base.GetListAsync(includeDetails, cancellationToken);
            }
        }
    }
}
