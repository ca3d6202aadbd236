using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Gbjl;

/// <summary>
/// Gbjl领域模块 (the domain module of Gbjl)
/// </summary>
public class GbjlDomainModule : AbpModule
{
}
