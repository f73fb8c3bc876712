// Missing project enum: Filter, the card filter of UIAlbumPanel (all, available, owned).
public enum Filter
{
    ALL,
    DISPONIBLE,
    TENGO
}
