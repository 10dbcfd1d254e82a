namespace Infragistics.WebUI.UltraWebGrid
{
	public class UltraGridBand { }
	public class BandsCollection { }
	public class ColumnsCollection : KeyedObjectCollectionBase { }
	public abstract class KeyedObjectCollectionBase { }
	public interface IKeyedObject { void OnAddedToCollection(KeyedObjectCollectionBase c); void OnRemovedFromCollection(KeyedObjectCollectionBase c); }
	public class SortedColumnsCollection { }
	public class RowLayoutColumnInfo { }
	public class TemplatedColumn : UltraGridColumn { }
	public class CellItem : System.Web.UI.Control { }
	public class HeaderItem : System.Web.UI.Control { }
	public class FooterItem : System.Web.UI.Control { }
	public class ColumnFooter : HeaderBase { }
}
