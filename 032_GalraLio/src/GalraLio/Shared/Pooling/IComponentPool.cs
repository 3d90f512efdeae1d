namespace GalraLio.Shared.Pooling
{
    /// <summary>
    /// A pool of one prefab type, whatever that type is, so pools of all types fit in one list.
    /// </summary>
    internal interface IComponentPool
    {
    }
}
