using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Microsoft.Office.Interop;

using Excel = Microsoft.Office.Interop.Excel;
using Tekla.Structures.Datatype;




using System.Windows.Forms;


namespace BranoTec
{
    public partial class Excel
    {
    }
}
