// Stand-in for the host's HostServices library: the application modes a licence gives.
namespace HostServices
{
    public enum ApplicationMode { CxnViewer, AmpViewerHym, AmpViewerHym2mdb, AmpViewerKhym }
}
