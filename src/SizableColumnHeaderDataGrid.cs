/*
 * A DataGrid whose column header height can be set by writing DataGrid's private m_cyColumnHeader
 * field through reflection before each paint. The constructor doubles the applied height when the
 * field already exceeds 25 pixels. Where the field is not found, the height setting has no effect.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

namespace Homebuh
{
    public class SizableColumnHeaderDataGrid : DataGrid, System.ComponentModel.ISupportInitialize
    {
        #region Constructor, it's guts and supporters
        public SizableColumnHeaderDataGrid()
        {
            InitializeComponent();
            DataGrid dummygrid = new DataGrid();
            // GetField does not return private fields declared on a base class, so the lookup uses
            // the DataGrid type instead of this subclass.
            FieldInfo fieldInfo = dummygrid.GetType().GetField("m_cyColumnHeader", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null)
            {
                int colHeaderHeight = (int)fieldInfo.GetValue(this);
                if (colHeaderHeight > 25)
                    multiply = 2;
            }

        }

        /// <summary>
        /// Mono's DataGrid refuses a current row before its window exists (the forms set it while
        /// they are built); the row is then left as it is.
        /// </summary>
        public new int CurrentRowIndex
        {
            get { return base.CurrentRowIndex; }
            set { if (IsHandleCreated) base.CurrentRowIndex = value; }
        }

        /// <summary>
        /// Mono's DataGrid fails when it loses the focus before it has data (a report grid not yet built).
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if (ListManager != null) base.OnLeave(e);
        }

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Factor applied when ColumnHeaderHeight is written into the grid: 1, or 2 when the
        /// constructor found a header taller than 25.
        /// </summary>
        int multiply = 1;
        #endregion

        #region Special source for setting column header height
        private int columnHeaderHeight = 18;

        /// <summary>
        /// Setting stores the height, writes it into the grid at once and forces a redraw; with
        /// multiply 2 the default 18 becomes 36 pixels.
        /// </summary>
        public int ColumnHeaderHeight
        {
            get { return columnHeaderHeight; }
            set
            {
                columnHeaderHeight = value;
                setColumnHeaderSize();
                this.Refresh();
            }
        }

        /// <summary>
        /// The height is reapplied before every paint, so the base class draws with the stored
        /// value.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            setColumnHeaderSize();
            base.OnPaint(e);
        }

        /// <summary>Sets the ColumnHeaderHeight using reflection.</summary>
        private void setColumnHeaderSize()
        {
            try
            {
              
                if (this != null)
                {
                    DataGrid dummygrid = new DataGrid();
                    FieldInfo fieldInfo = dummygrid.GetType().GetField("m_cyColumnHeader", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (fieldInfo != null)
                    {
                        int colHeaderHeight = (int)fieldInfo.GetValue(this);
                        // Negative heights are ignored and leave the grid's field unchanged.
                        if (ColumnHeaderHeight >= 0)
                            fieldInfo.SetValue(this, ColumnHeaderHeight * multiply);
                    }

                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        #region ISupportInitialize
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        /// <summary>
        /// These satisfy ISupportInitialize for designer code and do nothing.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        #endregion
        #endregion
        

       

    }
}
