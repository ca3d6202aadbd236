// Stand-in for Volo.Abp.Data and Volo.Abp.MultiTenancy, which NuGet does not serve here: the data
// filters and the current tenant that AbpDbContext's query filters read.
using System;
using System.Collections.Generic;

namespace Volo.Abp.Data
{
    /// <summary>
    /// Names the connection string that a DbContext uses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class ConnectionStringNameAttribute : Attribute
    {
        public string Name { get; }

        public ConnectionStringNameAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Switches data filters, such as IMultiTenant and ISoftDelete, on and off.
    /// </summary>
    public interface IDataFilter
    {
        IDisposable Disable<TFilter>() where TFilter : class;

        bool IsEnabled<TFilter>() where TFilter : class;
    }

    /// <summary>
    /// Every filter is on until disabled; disposing what Disable returns switches it back on.
    /// </summary>
    public class DataFilter : IDataFilter
    {
        private readonly HashSet<Type> _disabled = new();

        public IDisposable Disable<TFilter>() where TFilter : class
        {
            var switchedOff = _disabled.Add(typeof(TFilter));
            return new DisposeAction(() =>
            {
                if (switchedOff)
                {
                    _disabled.Remove(typeof(TFilter));
                }
            });
        }

        public bool IsEnabled<TFilter>() where TFilter : class => !_disabled.Contains(typeof(TFilter));
    }
}

namespace Volo.Abp.MultiTenancy
{
    /// <summary>
    /// An entity that belongs to a tenant; a null tenant is the host.
    /// </summary>
    public interface IMultiTenant
    {
        Guid? TenantId { get; }
    }

    /// <summary>
    /// The tenant that the current scope works for.
    /// </summary>
    public interface ICurrentTenant
    {
        Guid? Id { get; }

        IDisposable Change(Guid? id);
    }

    public class CurrentTenant : ICurrentTenant
    {
        public Guid? Id { get; private set; }

        public IDisposable Change(Guid? id)
        {
            var previous = Id;
            Id = id;
            return new DisposeAction(() => Id = previous);
        }
    }
}
