namespace ChinookEDM
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Windows.Ria;
    using System.Xml.Serialization;


    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ChinookEDM")]
    public sealed class Album : Entity
    {
        private int _albumId;
		private EntityRef<Artist> _artist;
		private int _artistId;
		private string _title;

        [global::System.ComponentModel.DataAnnotations.KeyAttribute()]
		[DataMember()]
		public int AlbumId
        {
            get
            {
                return this._albumId;
            }
            set
            {
                if ((this._albumId != value))
                {
                    this.ValidateProperty("AlbumId", value);
                    this.RaiseDataMemberChanging("AlbumId");
                    this._albumId = value;
                    this.RaiseDataMemberChanged("AlbumId");
                }
            }
        }

		[global::System.ComponentModel.DataAnnotations.AssociationAttribute("Artist_Album", "ArtistId", "ArtistId", IsForeignKey=true)]
		[XmlIgnore()]
        public Artist Artist
        {
            get
            {
                if ((this._artist == null))
                {
                    this._artist = new EntityRef<Artist>(this, "Artist", this.FilterArtist);
                }
                return this._artist.Entity;
            }
            set
            {
                Artist previous = this.Artist;
                if ((previous != value))
                {
                    this.ValidateProperty("Artist", value);
                    if ((previous != null))
                    {
                        this._artist.Entity = null;
                        previous.Albums.Remove(this);
                    }
                    if ((value != null))
                    {
                        this.ArtistId = value.ArtistId;
                    }
                    else
                    {
                        this.ArtistId = default(int);
                    }
                    this._artist.Entity = value;
                    if ((value != null))
                    {
                        value.Albums.Add(this);
                    }
                    this.RaisePropertyChanged("Artist");
                }
            }
        }

		private bool FilterArtist(Artist entity)
        {
            return (entity.ArtistId == this.ArtistId);
        }

        [DataMember()]
		public int ArtistId
        {
            get
            {
                return this._artistId;
            }
            set
            {
                if ((this._artistId != value))
                {
                    this.ValidateProperty("ArtistId", value);
                    this.RaiseDataMemberChanging("ArtistId");
                    this._artistId = value;
                    this.RaiseDataMemberChanged("ArtistId");
                }
            }
        }

        [global::System.ComponentModel.DataAnnotations.StringLengthAttribute(160)]
		[DataMember()]
		public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                if ((this._title != value))
                {
                    this.ValidateProperty("Title", value);
                    this.RaiseDataMemberChanging("Title");
                    this._title = value;
                    this.RaiseDataMemberChanged("Title");
                }
            }
        }

		/// <summary>
		/// Computes the value of the entity's key
		/// </summary>
		/// <returns>A new object containing the entity's key</returns>
		public override object GetIdentity()
		{
			return this._albumId;
		}
	}
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ChinookEDM")]
    public sealed class Artist : Entity
    {
        private EntityCollection<Album> _albums;
		private int _artistId;
		private string _name;

        [global::System.ComponentModel.DataAnnotations.AssociationAttribute("Artist_Album", "ArtistId", "ArtistId")]
        [XmlIgnore()]
        public EntityCollection<Album> Albums
        {
            get
            {
                if ((this._albums == null))
                {
                    this._albums = new EntityCollection<Album>(this, "Albums", this.FilterAlbums, this.AttachAlbums, this.DetachAlbums);
                }
                return this._albums;
            }
        }

		private void AttachAlbums(Album entity)
        {
            entity.Artist = this;
        }

		private void DetachAlbums(Album entity)
        {
            entity.Artist = null;
        }

		private bool FilterAlbums(Album entity)
        {
            return (entity.ArtistId == this.ArtistId);
        }

        [global::System.ComponentModel.DataAnnotations.KeyAttribute()]
		[DataMember()]
		public int ArtistId
        {
            get
            {
                return this._artistId;
            }
            set
            {
                if ((this._artistId != value))
                {
                    this.ValidateProperty("ArtistId", value);
                    this.RaiseDataMemberChanging("ArtistId");
                    this._artistId = value;
                    this.RaiseDataMemberChanged("ArtistId");
                }
            }
        }

        [global::System.ComponentModel.DataAnnotations.StringLengthAttribute(120)]
		[DataMember()]
		public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if ((this._name != value))
                {
                    this.ValidateProperty("Name", value);
                    this.RaiseDataMemberChanging("Name");
                    this._name = value;
                    this.RaiseDataMemberChanged("Name");
                }
            }
        }

		/// <summary>
		/// Computes the value of the entity's key
		/// </summary>
		/// <returns>A new object containing the entity's key</returns>
		public override object GetIdentity()
		{
			return this._artistId;
		}
	}
}
