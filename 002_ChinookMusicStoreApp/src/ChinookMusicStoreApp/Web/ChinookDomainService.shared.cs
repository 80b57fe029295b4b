/*
 * Client-side context that reaches the Chinook domain service through WCF and caches the album and
 * artist entities it loads. All three constructors end at the one taking a DomainClient, which
 * carries the transport. Each query method checks its arguments, then builds a query naming a
 * server operation from the contract below. The container registers Albums as editable and Artists
 * as read-only, so only album changes can reach SubmitChanges.
 */
namespace ChinookMusicStoreApp.Web
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.ServiceModel;
    using System.Windows.Ria;
    using System.Windows.Ria.Services;
    using ChinookEDM;


    public sealed class ChinookDomainContext : DomainContext
    {
        /// <summary>
        /// The relative address is resolved against where the application is hosted, so the .svc
        /// endpoint must sit beside it.
        /// </summary>
        public ChinookDomainContext() :
                this(new WebDomainClient<IChinookDomainServiceContract>(new Uri("ChinookMusicStoreApp-Web-ChinookDomainService.svc", UriKind.Relative)))
        {
        }

        public ChinookDomainContext(Uri serviceUri) :
                this(new WebDomainClient<IChinookDomainServiceContract>(serviceUri))
        {
        }

        public ChinookDomainContext(DomainClient domainClient) :
                base(domainClient)
        {
        }

        public EntitySet<Album> Albums
        {
            get
            {
                return base.EntityContainer.GetEntitySet<Album>();
            }
        }

        public EntitySet<Artist> Artists
        {
            get
            {
                return base.EntityContainer.GetEntitySet<Artist>();
            }
        }

        /// <summary>
        /// The dictionary key "firstLetter" must match the server parameter name, and
        /// ValidateMethod checks the values before any query is built. For example, "B" yields a
        /// query for GetAlbumsByFirstLetter with firstLetter = "B".
        /// </summary>
        public EntityQuery<Album> GetAlbumsByFirstLetterQuery(string firstLetter)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("firstLetter", firstLetter);
            this.ValidateMethod("GetAlbumsByFirstLetterQuery", parameters);
            // The operation name drops the Query suffix and must match the Begin/End pair in the
            // service contract.
            return base.CreateQuery<Album>("GetAlbumsByFirstLetter", parameters, false, true);
        }

        public EntityQuery<Artist> GetArtistsQuery()
        {
            // Null stands for an empty parameter list, since the operation takes no arguments.
            this.ValidateMethod("GetArtistsQuery", null);
            return base.CreateQuery<Artist>("GetArtists", null, false, true);
        }

        /// <summary>
        /// The base class calls this to build its container; the Albums and Artists getters find
        /// only the sets registered here.
        /// </summary>
        protected override EntityContainer CreateEntityContainer()
        {
            return new ChinookDomainContextEntityContainer();
        }

        internal sealed class ChinookDomainContextEntityContainer : EntityContainer
        {
            public ChinookDomainContextEntityContainer()
            {
                this.CreateEntitySet<Album>(EntitySetOperations.All);
                // None means artists can be loaded but not added, edited or removed.
                this.CreateEntitySet<Artist>(EntitySetOperations.None);
            }
        }

        #region Service Contract
        /// <summary>
        /// Silverlight allows only asynchronous WCF calls, so each operation is a Begin/End pair
        /// whose Action URIs must match the server's.
        /// </summary>
        [ServiceContract()]
        public interface IChinookDomainServiceContract
        {
            [FaultContract(typeof(DomainServiceFault), Action = "http://tempuri.org/ChinookDomainService/GetAlbumsByFirstLetterDomainServiceFault", Name = "DomainServiceFault", Namespace = "DomainServices")]
            [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/ChinookDomainService/GetAlbumsByFirstLetter", ReplyAction = "http://tempuri.org/ChinookDomainService/GetAlbumsByFirstLetterResponse")]
            IAsyncResult BeginGetAlbumsByFirstLetter(string firstLetter, AsyncCallback callback, object asyncState);

            QueryResult<Album> EndGetAlbumsByFirstLetter(IAsyncResult result);

            [FaultContract(typeof(DomainServiceFault), Action = "http://tempuri.org/ChinookDomainService/GetArtistsDomainServiceFault", Name = "DomainServiceFault", Namespace = "DomainServices")]
            [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/ChinookDomainService/GetArtists", ReplyAction = "http://tempuri.org/ChinookDomainService/GetArtistsResponse")]
            IAsyncResult BeginGetArtists(AsyncCallback callback, object asyncState);

            QueryResult<Artist> EndGetArtists(IAsyncResult result);

            /// <summary>
            /// The server returns the change-set entries it processed.
            /// </summary>
            [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/ChinookDomainService/SubmitChanges", ReplyAction = "http://tempuri.org/ChinookDomainService/SubmitChangesResponse")]
            [FaultContract(typeof(DomainServiceFault), Action = "http://tempuri.org/ChinookDomainService/SubmitChangesDomainServiceFault", Name = "DomainServiceFault", Namespace = "DomainServices")]
            IAsyncResult BeginSubmitChanges(IEnumerable<ChangeSetEntry> changeSet, AsyncCallback callback, object asyncState);

            IEnumerable<ChangeSetEntry> EndSubmitChanges(IAsyncResult result);
        }
        #endregion
    }
}
