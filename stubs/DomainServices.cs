// Stands in for the server half of .NET RIA Services, which no registry serves: a domain service's
// query operations and change sets, and the HTTP handler that hosts a service marked for clients.
namespace System.Web.Ria
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EnableClientAccessAttribute : Attribute
    {
    }
}

namespace System.Web.DomainServices
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Web.Compilation;
    using System.Web.Ria;
    using System.Web.Script.Serialization;
    using Stubs;

    public abstract class DomainService
    {
        public ChangeSet ChangeSet { get; private set; }

        internal IEnumerable Query(string operation, IDictionary<string, object> parameters)
        {
            MethodInfo method = this.GetType().GetMethod(operation);
            return (IEnumerable)method.Invoke(this, method.GetParameters().Select(p => Convert.ChangeType(parameters[p.Name], p.ParameterType)).ToArray());
        }

        // Each entry names its operation and entity type, so that Insert, Update or Delete and the
        // type's name is the method that takes it; then the whole set is saved.
        internal void Submit(IEnumerable<Dictionary<string, object>> entries)
        {
            this.ChangeSet = new ChangeSet();
            // Each entity is passed straight to its Insert, Update or Delete method here, with no
            // authorization or validation step. RIA Services, by contrast, checks that the
            // operations are authorized and validates the change set's entities before it invokes
            // any of them.
            foreach (Dictionary<string, object> entry in entries)
            {
                MethodInfo method = this.GetType().GetMethod((string)entry["Operation"] + entry["Type"]);
                Type type = method.GetParameters()[0].ParameterType;
                object entity = DataMembers.Create(type, entry["Entity"]);
                if (entry["Original"] != null)
                {
                    this.ChangeSet.Originals[entity] = DataMembers.Create(type, entry["Original"]);
                }
                this.Prepare(entity, (string)entry["Operation"]);
                method.Invoke(this, new[] { entity });
            }
            this.PersistChangeSet();
        }

        internal virtual void Prepare(object entity, string operation)
        {
        }

        protected abstract void PersistChangeSet();
    }

    public sealed class ChangeSet
    {
        internal readonly Dictionary<object, object> Originals = new Dictionary<object, object>();

        public T GetOriginal<T>(T clientEntity) where T : class
        {
            object original;
            return this.Originals.TryGetValue(clientEntity, out original) ? (T)original : null;
        }
    }

    // Hosts the domain service that the path names ('-' for '.'), one POST an operation: the
    // contract's Action names it, and the body holds its parameters by name or its change set.
    public sealed class DomainServiceHttpHandler : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            Type type = BuildManager.GetType(Path.GetFileNameWithoutExtension(context.Request.Path).Replace('-', '.'), true);
            if (!type.IsDefined(typeof(EnableClientAccessAttribute), false))
            {
                throw new HttpException(404, type + " is not enabled for client access.");
            }
            string action = context.Request.Headers["SOAPAction"];
            string operation = action.Substring(action.LastIndexOf('/') + 1);
            JavaScriptSerializer json = new JavaScriptSerializer();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            DomainService service = (DomainService)Activator.CreateInstance(type);
            try
            {
                if (operation == "SubmitChanges")
                {
                    service.Submit(json.Deserialize<List<Dictionary<string, object>>>(body));
                }
                else
                {
                    context.Response.Write(json.Serialize(service.Query(operation, json.Deserialize<Dictionary<string, object>>(body)).Cast<object>().Select(DataMembers.Read)));
                }
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                context.Response.Write(json.Serialize(new { ErrorMessage = e.GetBaseException().Message }));
            }
        }
    }
}

namespace System.Web.DomainServices.Providers
{
    using System.Data;
    using System.Data.Metadata.Edm;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;

    public abstract class LinqToEntitiesDomainService<TContext> : DomainService where TContext : ObjectContext, new()
    {
        private TContext objectContext;

        protected TContext ObjectContext
        {
            get { return this.objectContext ?? (this.objectContext = new TContext()); }
        }

        // An entity that the client already had is keyed, so that attaching it finds its row.
        internal override void Prepare(object entity, string operation)
        {
            if (operation != "Insert")
            {
                ((IEntityWithKey)entity).EntityKey = this.ObjectContext.CreateEntityKey(this.ObjectContext.SetName(entity.GetType()), entity);
            }
        }

        protected override void PersistChangeSet()
        {
            this.ObjectContext.SaveChanges();
        }
    }

    public static class ObjectContextExtensions
    {
        public static void AttachAsModified<T>(this ObjectContext context, T current, T original) where T : class, IEntityWithKey
        {
            context.Attach(current);
            context.ApplyOriginalValues(context.SetName(typeof(T)), original);
            context.ObjectStateManager.ChangeObjectState(current, EntityState.Modified);
        }

        internal static string SetName(this ObjectContext context, Type type)
        {
            return context.MetadataWorkspace.GetEntityContainer(context.DefaultContainerName, DataSpace.CSpace).BaseEntitySets.First(s => s.ElementType.Name == type.Name).Name;
        }
    }
}
