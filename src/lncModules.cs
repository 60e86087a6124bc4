namespace Licensing
{
    /// <summary>
    /// Members take implicit values 0 to 7; inserting one renumbers later members.
    /// </summary>
    public enum lncModules { none, exnMdl2d, exnMdlRebars, exnMdlIfc, Mdl34, dwg, CustomMeasurements, cxnMdl01 };
}
