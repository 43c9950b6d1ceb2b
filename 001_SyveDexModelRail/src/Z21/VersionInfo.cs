/*
 * XBusVersion number and station type from a version reply.
 */
using System;

namespace SyveDex.ModelRail.Z21
{
    public partial class VersionInfo
    {
    }
}
