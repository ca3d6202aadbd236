/*
 * Stores GPS position records in one MySQL table per member, using Dapper on the connection and
 * transaction of the GbjlDbContext unit of work. GetTableName turns a member id into a table name,
 * which is spliced into the SQL templates in place of %DataTableName%; row values travel as Dapper
 * parameters. CreateTableAsync must have run for a member before InsertAsync or either
 * GetListAsync can reach that member's table. Reads return rows in a half-open time window or for
 * one daily id.
 */
using Dapper;
using Zalvotia.Ics.Gbjl.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.Dapper;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Guids;
using Volo.Abp.Threading;

namespace Zalvotia.Ics.Gbjl.Records;

/// <summary>
/// Registered as transient through ITransientDependency. The logger is pulled from
/// LazyServiceProvider on each access rather than injected through the constructor.
/// </summary>
public class GbjlPositionRecordRepository : DapperRepository<GbjlDbContext>, IGbjlPositionRecordRepository,ITransientDependency
{
    protected ILogger<GbjlPositionRecordRepository> Logger => LazyServiceProvider.GetRequiredService<ILogger<GbjlPositionRecordRepository>>();
    protected IGuidGenerator GuidGenerator => LazyServiceProvider.GetRequiredService<IGuidGenerator>();
    public GbjlPositionRecordRepository(IDbContextProvider<GbjlDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }
    #region sql
    /// <summary>
    /// Every member's table has the same columns. Id and DailyId are stored as 36-character ASCII
    /// GUID text, and the index on RecordTime serves the time-window query.
    /// </summary>
    private const string sqlCreate = @"CREATE TABLE `%DataTableName%` (
`Id` char(36) CHARACTER SET ascii COLLATE ascii_general_ci NOT NULL,
`DailyId` char(36) CHARACTER SET ascii COLLATE ascii_general_ci DEFAULT NULL,
`RecordTime` datetime(6) NOT NULL,
`Latitude` double NOT NULL,
`Longitude` double NOT NULL,
`Accuracy` double NOT NULL,
`Speed` double NOT NULL,
`Altitude` int(11) NOT NULL,
PRIMARY KEY (`Id`),
KEY `IX_GbjlPositionRecord_RecordTime` (`RecordTime`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_0900_ai_ci";
    /// <summary>
    /// The parameter names here must match the property names of the anonymous object built in
    /// InsertAsync, because Dapper binds them by name.
    /// </summary>
    private const string sqlInsert = @"INSERT INTO `%DataTableName%`
(
`Id`,
`DailyId`,
`RecordTime`,
`Latitude`,
`Longitude`,
`Accuracy`,
`Speed`,
`Altitude`
)
VALUES
(
@Id,
@DailyId,
@RecordTime,
@Latitude,
@Longitude,
@Accuracy,
@Speed,
@Altitude
);";
    /// <summary>
    /// Start is inclusive and end is exclusive: for a window of 08:00 to 09:00, a row at 08:00:00
    /// is returned and one at 09:00:00 is not.
    /// </summary>
    private const string sqlGetList = @"SELECT * FROM `%DataTableName%` WHERE `RecordTime`>=@StartTime and `RecordTime`<@EndTime";
    private const string sqlGetListByDailyId = "SELECT * FROM `%DataTableName%` WHERE `DailyId`=@DailyId";
    #endregion
    /// <summary>
    /// Example: member id 0f8fad5b-d9cb-469f-a165-70867728950e gives table
    /// z_0f8fad5b_d9cb_469f_a165_70867728950e, and the same id always maps to the same name.
    /// </summary>
    protected virtual string GetTableName(Guid memberId) => "z_" + memberId.ToString().Replace("-", "_");
    protected virtual async Task CreateTableAsync(IDbConnection conn,string tableName)
    {
        var sql = sqlCreate.Replace("%DataTableName%", tableName);
        // Only the table already existing is swallowed, so calling this again for the same
        // member does nothing visible; any other failure reaches the caller.
        try
        {
            await conn.ExecuteAsync(sql, transaction: await GetDbTransactionAsync());
        }
        catch (DbException ex) when (ex.SqlState == "42S01")
        {
        }
    }
    public virtual async Task CreateTableAsync(Guid memberId)
    {
        var tableName = GetTableName(memberId);
        var conn = await GetDbConnectionAsync();
        await CreateTableAsync(conn,tableName);
    }
    public virtual async Task<GbjlPositionRecord> InsertAsync(Guid memberId, GbjlPositionRecord entity)
    {
        var tableName = GetTableName(memberId);
        var conn = await GetDbConnectionAsync();
        var sql = sqlInsert.Replace("%DataTableName%", tableName);
        // On any failure the error is logged at Error level and null is returned, so callers
        // must check for null instead of catching.
        try
        {
            await conn.ExecuteAsync(sql, 
                new 
                {
                    entity.Id,
                    entity.DailyId,
                    entity.RecordTime,
                    entity.Latitude,
                    entity.Longitude,
                    entity.Accuracy,
                    entity.Speed,
                    entity.Altitude
                },                
                transaction:await GetDbTransactionAsync());
            // On success the same instance that was passed in is returned, with nothing on it
            // changed.
            return entity;
        }
        catch(Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            return null!;
        }
    }
    public virtual async Task<List<GbjlPositionRecord>> GetListAsync(Guid memberId, DateTime startTime, DateTime endTime)
    {
        var tableName = GetTableName(memberId);
        
        var sql = sqlGetList.Replace("%DataTableName%", tableName);
        var conn = await GetDbConnectionAsync();
        // Dapper maps the selected columns onto GbjlPositionRecord properties by name. An empty
        // window yields an empty list, while a missing table raises a database error here because
        // no catch surrounds the query.
        var models = await conn.QueryAsync<GbjlPositionRecord>(sql, new { StartTime = startTime, EndTime = endTime }, transaction: await GetDbTransactionAsync());
        
        return models.ToList();
    }
    public virtual async Task<List<GbjlPositionRecord>> GetListAsync(Guid memberId,Guid dailyId)
    {
        var tableName = GetTableName(memberId);
        var sql = sqlGetListByDailyId.Replace("%DataTableName%", tableName);
        var conn = await GetDbConnectionAsync();
        // Returns every row of the member's table tagged with this daily id, in no set order
        // because the SQL has no ORDER BY.
        var models = await conn.QueryAsync<GbjlPositionRecord>(sql, new { DailyId = dailyId } , transaction: await GetDbTransactionAsync());
        return models.ToList();
    }
}
