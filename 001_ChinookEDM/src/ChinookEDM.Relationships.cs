using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;

// Marks the assembly as holding the model's classes and names the one association they navigate.
[assembly: EdmSchema]
[assembly: EdmRelationship("ChinookModel", "FK__Album__ArtistId__276EDEB3", "Artist", RelationshipMultiplicity.One, typeof(ChinookEDM.Artist), "Album", RelationshipMultiplicity.Many, typeof(ChinookEDM.Album), true)]
