// Stands in for the client half of .NET RIA Services, which no registry serves: entities, their
// sets and associations, and a domain context that loads queries and submits changes over HTTP.
namespace System.Windows.Ria
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.ServiceModel;
    using System.Web.Script.Serialization;
    using System.Windows.Browser;
    using System.Windows.Ria.Services;
    using Stubs;

    [Flags]
    public enum EntitySetOperations
    {
        None = 0,
        Add = 1,
        Edit = 2,
        Remove = 4,
        All = 7,
    }

    public abstract class Entity : INotifyPropertyChanged
    {
        internal EntitySet EntitySet;
        internal bool IsNew;
        // The values as loaded, kept from the first change on; null while unmodified.
        internal Dictionary<string, object> Original;

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract object GetIdentity();

        protected void ValidateProperty(string propertyName, object value)
        {
            Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName });
        }

        protected void RaiseDataMemberChanging(string propertyName)
        {
            if (this.EntitySet != null && !this.IsNew && this.Original == null)
            {
                this.EntitySet.Check(EntitySetOperations.Edit);
                this.Original = DataMembers.Read(this);
            }
        }

        protected void RaiseDataMemberChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public sealed class EntityRef<TEntity> where TEntity : Entity
    {
        /// <summary>
        /// The parent, member name and predicate are ignored, so Entity is whatever was last
        /// assigned; in RIA Services the reference is resolved from the entity set by the
        /// predicate.
        /// </summary>
        public EntityRef(Entity parent, string memberName, Func<TEntity, bool> entityPredicate)
        {
        }

        public TEntity Entity { get; set; }
    }

    public sealed class EntityCollection<TEntity> : IEnumerable<TEntity> where TEntity : Entity
    {
        private readonly List<TEntity> entities = new List<TEntity>();
        private readonly Action<TEntity> attachAction;
        private readonly Action<TEntity> detachAction;

        /// <summary>
        /// The parent, member name and predicate are ignored, so the collection holds only what Add
        /// put in; in RIA Services it is filled from the entity set by the predicate.
        /// </summary>
        public EntityCollection(Entity parent, string memberName, Func<TEntity, bool> entityPredicate, Action<TEntity> attachAction, Action<TEntity> detachAction)
        {
            this.attachAction = attachAction;
            this.detachAction = detachAction;
        }

        // The guards end the round trip through the other end's setter.
        public void Add(TEntity entity)
        {
            if (!this.entities.Contains(entity))
            {
                this.entities.Add(entity);
                this.attachAction(entity);
            }
        }

        public void Remove(TEntity entity)
        {
            if (this.entities.Remove(entity))
            {
                this.detachAction(entity);
            }
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return this.entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public abstract class EntitySet
    {
        internal readonly List<Entity> Entities = new List<Entity>();
        internal readonly List<Entity> Removed = new List<Entity>();
        private readonly EntitySetOperations operations;

        internal EntitySet(EntitySetOperations operations)
        {
            this.operations = operations;
        }

        internal void Check(EntitySetOperations operation)
        {
            if ((this.operations & operation) == 0)
            {
                throw new NotSupportedException(operation + " is not allowed on this entity set.");
            }
        }

        public void Add(Entity entity)
        {
            this.Check(EntitySetOperations.Add);
            entity.EntitySet = this;
            entity.IsNew = true;
            this.Entities.Add(entity);
        }

        public void Remove(Entity entity)
        {
            this.Check(EntitySetOperations.Remove);
            this.Entities.Remove(entity);
            if (!entity.IsNew)
            {
                this.Removed.Add(entity);
            }
            entity.EntitySet = null;
        }

        // A loaded entity that the set holds already is kept as it is.
        internal Entity Merge(Entity entity)
        {
            Entity held = this.Entities.Concat(this.Removed).FirstOrDefault(e => e.GetIdentity().Equals(entity.GetIdentity()));
            if (held != null)
            {
                return held;
            }
            entity.EntitySet = this;
            this.Entities.Add(entity);
            return entity;
        }
    }

    public sealed class EntitySet<TEntity> : EntitySet, IEnumerable<TEntity> where TEntity : Entity
    {
        internal EntitySet(EntitySetOperations operations)
            : base(operations)
        {
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return this.Entities.Cast<TEntity>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public abstract class EntityContainer
    {
        internal readonly Dictionary<Type, EntitySet> EntitySets = new Dictionary<Type, EntitySet>();

        protected void CreateEntitySet<TEntity>(EntitySetOperations supportedOperations) where TEntity : Entity
        {
            this.EntitySets[typeof(TEntity)] = new EntitySet<TEntity>(supportedOperations);
        }

        public EntitySet<TEntity> GetEntitySet<TEntity>() where TEntity : Entity
        {
            return (EntitySet<TEntity>)this.EntitySets[typeof(TEntity)];
        }
    }

    public sealed class EntityQuery<TEntity> where TEntity : Entity
    {
        internal EntityQuery(string queryName, IDictionary<string, object> parameters)
        {
            this.QueryName = queryName;
            this.Parameters = parameters ?? new Dictionary<string, object>();
        }

        public string QueryName { get; private set; }

        public IDictionary<string, object> Parameters { get; private set; }
    }

    public abstract class DomainContext
    {
        private readonly DomainClient domainClient;

        protected DomainContext(DomainClient domainClient)
        {
            this.domainClient = domainClient;
            this.EntityContainer = this.CreateEntityContainer();
        }

        public EntityContainer EntityContainer { get; private set; }

        protected abstract EntityContainer CreateEntityContainer();

        protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
        {
            foreach (ParameterInfo parameter in this.GetType().GetMethod(methodName).GetParameters())
            {
                Validator.ValidateValue(parameters[parameter.Name], new ValidationContext(this, null, null) { MemberName = parameter.Name }, parameter.GetCustomAttributes(typeof(ValidationAttribute), true).Cast<ValidationAttribute>());
            }
        }

        /// <summary>
        /// hasSideEffects and isComposable are ignored, and every query is sent by POST; in RIA
        /// Services a query without side effects can go by GET and a composable one can be narrowed
        /// further on the client.
        /// </summary>
        protected EntityQuery<TEntity> CreateQuery<TEntity>(string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable) where TEntity : Entity
        {
            return new EntityQuery<TEntity>(queryName, parameters);
        }

        // Runs the query and merges its results into their entity set; returns them as the set holds them.
        public IEnumerable<TEntity> Load<TEntity>(EntityQuery<TEntity> query) where TEntity : Entity
        {
            // Loads synchronously and returns the entities directly; in RIA Services Load is
            // asynchronous and returns a LoadOperation.
            EntitySet set = this.EntityContainer.EntitySets[typeof(TEntity)];
            return this.domainClient.Query(query).Select(e => (TEntity)set.Merge(e)).ToList();
        }

        // Sends every added, modified and removed entity in one call; they are accepted once it succeeds.
        public void SubmitChanges()
        {
            // Submits synchronously and throws on failure; in RIA Services SubmitChanges is
            // asynchronous and returns a SubmitOperation that carries any error.
            IEnumerable<EntitySet> sets = this.EntityContainer.EntitySets.Values;
            this.domainClient.Submit(sets.SelectMany(s => s.Entities.Where(e => e.IsNew || e.Original != null)
                .Select(e => new ChangeSetEntry { Operation = e.IsNew ? "Insert" : "Update", Entity = e })
                .Concat(s.Removed.Select(e => new ChangeSetEntry { Operation = "Delete", Entity = e }))).ToList());
            foreach (EntitySet set in sets)
            {
                set.Entities.ForEach(e => { e.IsNew = false; e.Original = null; });
                set.Removed.Clear();
            }
        }
    }

    public abstract class DomainClient
    {
        public abstract IEnumerable<TEntity> Query<TEntity>(EntityQuery<TEntity> query) where TEntity : Entity;

        public abstract void Submit(IEnumerable<ChangeSetEntry> changeSet);
    }

    public sealed class WebDomainClient<TContract> : DomainClient
    {
        private readonly Uri serviceUri;

        public WebDomainClient(Uri serviceUri)
        {
            // A relative address is the service's place beside the page that loaded the application.
            this.serviceUri = serviceUri.IsAbsoluteUri ? serviceUri : new Uri(HtmlPage.DocumentUri, serviceUri);
        }

        public override IEnumerable<TEntity> Query<TEntity>(EntityQuery<TEntity> query)
        {
            return new JavaScriptSerializer().Deserialize<object[]>(this.Post(query.QueryName, query.Parameters)).Select(values => (TEntity)DataMembers.Create(typeof(TEntity), values));
        }

        public override void Submit(IEnumerable<ChangeSetEntry> changeSet)
        {
            this.Post("SubmitChanges", changeSet.Select(c => new { c.Operation, Type = c.Entity.GetType().Name, Entity = DataMembers.Read(c.Entity), c.Entity.Original }));
        }

        // One POST an operation, named by the Action of its Begin method in the contract; a
        // failure comes back as a fault whose message is raised here.
        private string Post(string operation, object body)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            using (WebClient web = new WebClient())
            {
                web.Headers["SOAPAction"] = typeof(TContract).GetMethod("Begin" + operation).GetCustomAttribute<OperationContractAttribute>().Action;
                try
                {
                    return web.UploadString(this.serviceUri, json.Serialize(body));
                }
                catch (WebException e) when (e.Response != null)
                {
                    throw new InvalidOperationException(json.Deserialize<DomainServiceFault>(new StreamReader(e.Response.GetResponseStream()).ReadToEnd()).ErrorMessage, e);
                }
            }
        }
    }

    // The application's context; starting it as a lifetime object makes it Current.
    public abstract class WebContextBase : IApplicationService
    {
        public static WebContextBase Current { get; private set; }

        public void StartService()
        {
            Current = this;
        }
    }
}

namespace System.Windows.Ria.Services
{
    public sealed class ChangeSetEntry
    {
        public string Operation { get; set; }

        public Entity Entity { get; set; }
    }

    public sealed class QueryResult<T>
    {
    }

    public sealed class DomainServiceFault
    {
        public string ErrorMessage { get; set; }
    }
}
