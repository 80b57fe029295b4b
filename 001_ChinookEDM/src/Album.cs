/*
 * Defines the Album entity for an Entity Framework object context, mapped to the Album type of the
 * ChinookModel model. Each scalar setter places the field write between ReportPropertyChanging and
 * ReportPropertyChanged, so the context's change tracker sees the old value before it is replaced.
 * The Artist and ArtistReference members both go through the entity's RelationshipManager with the
 * same relationship name and Artist role, so they are two views of one link from this album to its
 * artist.
 */
namespace ChinookEDM
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="ChinookModel", Name="Album")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Album : EntityObject
    {
        /// <summary>
        /// Sets the three non-nullable scalars in one step. The Artist navigation is left unset,
        /// and the returned album is not attached to any context.
        /// </summary>
        public static Album CreateAlbum(int albumId, string title, int artistId)
        {
            Album album = new Album();
            album.AlbumId = albumId;
            album.Title = title;
            album.ArtistId = artistId;
            return album;
        }

        private int _AlbumId;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int AlbumId
        {
            get
            {
                return _AlbumId;
            }
            set
            {
                // The key setter skips notification when the value is unchanged. Assigning 5 to an
                // album whose AlbumId is already 5 reports nothing and writes nothing.
                if (_AlbumId != value)
                {
                    ReportPropertyChanging("AlbumId");
                    _AlbumId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("AlbumId");
                }
            }
        }

        private string _Title;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                // Unlike AlbumId, Title reports a change even when the same string is assigned
                // again. Passing false to SetValidValue marks the value as non-nullable, so null
                // is rejected rather than stored.
                ReportPropertyChanging("Title");
                _Title = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Title");
            }
        }

        private int _ArtistId;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int ArtistId
        {
            get
            {
                return _ArtistId;
            }
            set
            {
                ReportPropertyChanging("ArtistId");
                _ArtistId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ArtistId");
            }
        }

        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("ChinookModel", "FK__Album__ArtistId__276EDEB3", "Artist")]
        public Artist Artist
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Artist>("ChinookModel.FK__Album__ArtistId__276EDEB3", "Artist").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Artist>("ChinookModel.FK__Album__ArtistId__276EDEB3", "Artist").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Artist> ArtistReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Artist>("ChinookModel.FK__Album__ArtistId__276EDEB3", "Artist");
            }
            set
            {
                // A null assignment is ignored, which leaves the existing reference in place.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Artist>("ChinookModel.FK__Album__ArtistId__276EDEB3", "Artist", value);
                }
            }
        }
    }
}
