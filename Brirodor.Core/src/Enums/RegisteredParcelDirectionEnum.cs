namespace Brirodor.Core.Enums
{
    /// <summary>
    /// Directions of the registered parcel lists; All is the tracking list's direction.
    /// </summary>
    public enum RegisteredParcelDirectionEnum
    {
        All = 3
    }
}
