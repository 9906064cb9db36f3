/*
 * Lists three modes numbered from zero, with None set apart as -1.
 */
using Microsoft.Module.Drawing;
using Microsoft.Module.Helper;
using System.Resources;
using System.Windows.Forms;

namespace Radio_ERP
{
    public enum CondactorListMode
    {
        Master = 0, Production = 1, Live = 2, None = -1
    }

}
