// Stands in for an Entity Framework 4 provider for PostgreSQL, which no served package holds: the
// ADO.NET work is handed on to Npgsql, and the SQL is written here from the command trees that the
// model's jobs make (one table a query; rows added, changed and removed by key).
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Common.CommandTrees;
    using System.Data.Metadata.Edm;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using Npgsql;

    public sealed class NpgsqlProviderFactory : DbProviderFactory, IServiceProvider
    {
        // DbProviderFactories takes the factory from this field.
        public static readonly NpgsqlProviderFactory Instance = new NpgsqlProviderFactory();

        static NpgsqlProviderFactory()
        {
            // Mono's System.Data.Entity ships without its schemas; the EntityFramework package holds
            // the same ones under the same names.
            AppDomain.CurrentDomain.ResourceResolve += (sender, e) => e.Name.StartsWith("System.Data.Resources.") ? Assembly.Load("EntityFramework") : null;
        }

        public override DbConnection CreateConnection()
        {
            return NpgsqlFactory.Instance.CreateConnection();
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(DbProviderServices) ? new NpgsqlProviderServices() : null;
        }
    }

    internal sealed class NpgsqlProviderServices : DbProviderServices
    {
        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand command = NpgsqlFactory.Instance.CreateCommand();
            command.CommandText = new NpgsqlSqlWriter(command).Write(commandTree);
            foreach (KeyValuePair<string, TypeUsage> parameter in commandTree.Parameters)
            {
                command.Parameters.Add(new NpgsqlParameter(parameter.Key, null));
            }
            return this.CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // Gives one fixed token whatever the connection, unlike the Npgsql provider, which
            // derives its token from the connection's server.
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlProviderManifest();
        }
    }

    internal sealed class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        // The store types that the model's tables use.
        private const string Types = "<ProviderManifest Namespace='Npgsql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>"
            + "<Type Name='int4' PrimitiveTypeKind='Int32' />"
            + "<Type Name='varchar' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='10485760' DefaultValue='10485760' Constant='false' />"
            + "<Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>"
            + "</Types><Functions /></ProviderManifest>";

        /// <summary>
        /// The manifest read here declares only int4 and varchar and no functions, whereas the
        /// Npgsql manifest covers the wider range of PostgreSQL types and functions.
        /// </summary>
        public NpgsqlProviderManifest()
            : base(XmlReader.Create(new StringReader(Types)))
        {
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Gives no store schema definition or mapping, whereas a full provider manifest
            // returns them for those information types.
            return null;
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            PrimitiveType edmType = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            Facet maxLength;
            return storeType.Facets.TryGetValue("MaxLength", false, out maxLength) && maxLength.Value is int
                ? TypeUsage.CreateStringTypeUsage(edmType, true, false, (int)maxLength.Value)
                : TypeUsage.CreateDefaultTypeUsage(edmType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            // Any type not named String becomes int4 and facets such as MaxLength are dropped,
            // unlike a full provider, which maps each EDM type to its own store type.
            return TypeUsage.CreateDefaultTypeUsage(this.StoreTypeNameToStorePrimitiveType[edmType.EdmType.Name == "String" ? "varchar" : "int4"]);
        }
    }

    internal sealed class NpgsqlSqlWriter
    {
        private readonly DbCommand command;

        public NpgsqlSqlWriter(DbCommand command)
        {
            this.command = command;
        }

        public string Write(DbCommandTree tree)
        {
            if (tree is DbQueryCommandTree)
            {
                return this.Select((DbProjectExpression)((DbQueryCommandTree)tree).Query);
            }
            string table = this.Table(((DbModificationCommandTree)tree).Target.Expression);
            if (tree is DbInsertCommandTree)
            {
                IEnumerable<DbSetClause> values = ((DbInsertCommandTree)tree).SetClauses.Cast<DbSetClause>();
                return "INSERT INTO " + table + " (" + string.Join(", ", values.Select(c => this.Sql(c.Property)))
                    + ") VALUES (" + string.Join(", ", values.Select(c => this.Sql(c.Value))) + ")";
            }
            if (tree is DbUpdateCommandTree)
            {
                DbUpdateCommandTree update = (DbUpdateCommandTree)tree;
                return "UPDATE " + table + " SET " + string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => this.Sql(c.Property) + " = " + this.Sql(c.Value)))
                    + " WHERE " + this.Sql(update.Predicate);
            }
            return "DELETE FROM " + table + " WHERE " + this.Sql(((DbDeleteCommandTree)tree).Predicate);
        }

        // The jobs' queries read one table: a projection over filters, sorts and projections that
        // keep the column names, over a scan; so every property names a column of that table.
        private string Select(DbProjectExpression project)
        {
            string columns = string.Join(", ", ((DbNewInstanceExpression)project.Projection).Arguments.Select(this.Sql));
            string where = "", order = "";
            DbExpression input = project.Input.Expression;
            while (!(input is DbScanExpression))
            {
                if (input is DbProjectExpression)
                {
                    input = ((DbProjectExpression)input).Input.Expression;
                }
                else if (input is DbFilterExpression)
                {
                    where = (where.Length == 0 ? " WHERE " : where + " AND ") + this.Sql(((DbFilterExpression)input).Predicate);
                    input = ((DbFilterExpression)input).Input.Expression;
                }
                else
                {
                    // The outermost sort is the one that orders the result.
                    order = order.Length > 0 ? order : " ORDER BY " + string.Join(", ", ((DbSortExpression)input).SortOrder.Select(s => this.Sql(s.Expression) + (s.Ascending ? "" : " DESC")));
                    input = ((DbSortExpression)input).Input.Expression;
                }
            }
            return "SELECT " + columns + " FROM " + this.Table(input) + where + order;
        }

        private string Table(DbExpression scan)
        {
            return "\"" + ((DbScanExpression)scan).Target.Name + "\"";
        }

        private string Sql(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Equals:
                    return "(" + this.Sql(((DbBinaryExpression)e).Left) + " = " + this.Sql(((DbBinaryExpression)e).Right) + ")";
                case DbExpressionKind.Property:
                    return "\"" + ((DbPropertyExpression)e).Property.Name + "\"";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.Function:
                    // Edm.IndexOf(search, text) is 1-based like strpos(text, search).
                    DbFunctionExpression function = (DbFunctionExpression)e;
                    if (function.Function.Name == "IndexOf")
                    {
                        return "strpos(" + this.Sql(function.Arguments[1]) + ", " + this.Sql(function.Arguments[0]) + ")";
                    }
                    break;
                case DbExpressionKind.Constant:
                    DbParameter parameter = this.command.CreateParameter();
                    parameter.ParameterName = "p" + this.command.Parameters.Count;
                    parameter.Value = ((DbConstantExpression)e).Value;
                    this.command.Parameters.Add(parameter);
                    return "@" + parameter.ParameterName;
            }
            // Any other expression kind throws, whereas a full provider writes SQL for the whole
            // command tree language.
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }
    }
}
