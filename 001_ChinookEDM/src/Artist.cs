/*
 * Defines the Artist entity, mapped to the ChinookModel Artist type, which is the one side of the
 * relationship whose many side is Album. The Albums collection is fetched from the
 * RelationshipManager under the same relationship name that Album uses, here with the Album role.
 * Adding an album to this collection and setting that album's Artist therefore describe the same
 * link.
 */
namespace ChinookEDM
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="ChinookModel", Name="Artist")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Artist : EntityObject
    {
        /// <summary>
        /// Only the key is required. Name is nullable and stays null.
        /// </summary>
        public static Artist CreateArtist(int artistId)
        {
            Artist artist = new Artist();
            artist.ArtistId = artistId;
            return artist;
        }

        private int _ArtistId;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int ArtistId
        {
            get
            {
                return _ArtistId;
            }
            set
            {
                // Changing the key raises tracking notifications only when the new value differs
                // from the current one.
                if (_ArtistId != value)
                {
                    ReportPropertyChanging("ArtistId");
                    _ArtistId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ArtistId");
                }
            }
        }

        private string _Name;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                // Passing true lets SetValidValue accept null, which matches IsNullable=true
                // above.
                _Name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Name");
            }
        }

        [SoapIgnoreAttribute()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("ChinookModel", "FK__Album__ArtistId__276EDEB3", "Album")]
        public EntityCollection<Album> Albums
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Album>("ChinookModel.FK__Album__ArtistId__276EDEB3", "Album");
            }
            set
            {
                // Null assignments are ignored, so the existing collection stays attached.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Album>("ChinookModel.FK__Album__ArtistId__276EDEB3", "Album", value);
                }
            }
        }
    }
}
