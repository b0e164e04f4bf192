// Stand-in for DapperExtensions: only Delete<T>(entity), which the data access calls, mapped as
// DapperExtensions maps a class by default: the table is named as the class and keyed on its Id
// property.
using System.Data;

namespace DapperExtensions
{
    public static class DapperExtensions
    {
        /// <summary>
        /// Deletes the row of table T whose Id is the entity's Id; true when a row went.
        /// </summary>
        public static bool Delete<T>(this IDbConnection connection, T entity) where T : class
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM [" + typeof(T).Name + "] WHERE [Id] = @Id";
                IDbDataParameter p = cmd.CreateParameter();
                p.ParameterName = "@Id";
                p.Value = typeof(T).GetProperty("Id").GetValue(entity, null);
                cmd.Parameters.Add(p);
                return cmd.ExecuteNonQuery() > 0;
            }
        }
    }
}
