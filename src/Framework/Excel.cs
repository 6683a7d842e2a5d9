/*
 * Wraps an Open XML spreadsheet in a cached object model of book, sheets, rows and cells. XlBook
 * copies a workbook template into a MemoryStream and opens it for editing; the template comes from
 * a per-version folder under the user's documents when a copy exists there, and from embedded
 * resources otherwise. Sheets, rows and cells are built lazily and cached. XlCell.Value reads and
 * writes through the owning book as IXlCellValueProvider, which resolves shared strings and
 * interprets number and date formats. Save writes the whole stream back to the on-disk path, so
 * the next OpenFromResource loads that copy. Call Save before Dispose, because Dispose clears
 * RawDoc and the stream.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LegacyInvoicingApp.Framework
{
  public class XlBook : IXlCellValueProvider, IEnumerable<XlSheet>, IDisposable
  {
    private ICollection<XlSheet> _sheets = null;
    /// <summary>
    /// Static, so the folder is computed once per process and shared by every book.
    /// </summary>
    private static string DiskPath = null;
    private List<SharedStringItem> _sst = null;
    private readonly string SaveAsFileName;

    /// <summary>
    /// baseStream must be the stream rawDoc was opened on, because Save writes that stream's bytes
    /// to saveAsFileName.
    /// </summary>
    public XlBook(SpreadsheetDocument rawDoc, MemoryStream baseStream, string saveAsFileName)
    {
      RawDoc = rawDoc ?? throw new ArgumentNullException("rawDoc");
      SaveAsFileName = saveAsFileName;
      BaseStream = baseStream;
    }

    private MemoryStream BaseStream;
    public SpreadsheetDocument RawDoc { get; private set; }
    public ICollection<XlSheet> Sheets
    {
      get
      {
        if (_sheets == null)
          _sheets = RawDoc.WorkbookPart?.Workbook?.Descendants<Sheet>()?.Select(sh => new XlSheet(this, sh))?.ToList() ?? new List<XlSheet>();
        return _sheets;
      }
    }

    public static XlBook OpenFromResource(string resName)
    {
      MemoryStream fs = new MemoryStream();
      // The folder name includes the assembly version, so each version keeps its own edited
      // templates.
      if (DiskPath == null)
        DiskPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), 
          "Contoso Invoicing - " + typeof(ExcelUtils).Assembly.GetName().Version?.ToString());

      string useOnDiskPath = Path.Combine(DiskPath, resName);
      if (!WpfUtils.IsDesignTime && File.Exists(useOnDiskPath)) //the user made modifications to the template, give this one priority
      {
        using (FileStream f = File.OpenRead(useOnDiskPath))
        {
          f.CopyTo(fs);
          fs.Flush();
        }
      }
      else //okay, use the original from resources
      {
        using (Stream s = ResUtils.GetResourceStream(resName))
        {
          s.CopyTo(fs);
          fs.Flush();
        }
      }

      fs.Flush();
      // The document is opened read-write on the in-memory copy, so edits reach disk only through
      // Save.
      fs.Seek(0, SeekOrigin.Begin);

      // The save path is the on-disk path even when the template came from resources, so the first
      // Save creates the user's copy.
      return new XlBook(SpreadsheetDocument.Open(fs, true), fs, useOnDiskPath);
    }

    private string LookupSharedStringValue(int idx)
    {
      // The shared string table is loaded once. The index comes from the cell text, and an index
      // outside the table throws.
      if (_sst == null)
        _sst = RawDoc.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault().SharedStringTable.OfType<SharedStringItem>().ToList();

      return _sst[idx]?.InnerText;
    }

    void IXlCellValueProvider.SetCellValue(XlCell cell, object value)
    {
      // Every child and attribute except the reference is removed, including the style index, so
      // the cell loses its formatting and keeps only the new type and value.
      Cell c = cell?.RawCell;
      if (c != null)
      {
        c.RemoveAllChildren();
        StringValue cellReference = c.CellReference;
        c.ClearAllAttributes();
        c.CellReference = cellReference;
        if (value is DateTime val)
        {
          c.DataType = CellValues.String;
          // Dates are stored as text from ToShortUsDate, not as serial numbers.
          c.CellValue = new CellValue(val.ToShortUsDate());
        }
        else if (value is decimal || value is int)
        {
          // Numbers are stored as numbers in invariant form, so formulas and the reader see them.
          c.DataType = CellValues.Number;
          c.CellValue = new CellValue(Convert.ToDecimal(value));
        }
        else
        {
          c.DataType = CellValues.String;
          // Any other value is stored as its ToString text; null becomes an empty string.
          c.CellValue = new CellValue(value?.ToString() ?? string.Empty);
        }
      }
    }

    /// <summary>
    /// The trimmed text is resolved through the shared string table first. If the cell has a style
    /// with a custom number format, the result can become a decimal or a US date string. Built-in
    /// formats have no NumberingFormat entry, so their cells return the raw text.
    /// </summary>
    object IXlCellValueProvider.GetCellValue(XlCell cell)
    {
      string value = cell?.RawCell?.InnerText?.Trim();
      if (!string.IsNullOrEmpty(value) && cell.DataType == CellValues.SharedString)
      {
        if (int.TryParse(value, out int sstIdx))
        {
          value = LookupSharedStringValue(sstIdx);
        }
      }

      if (!string.IsNullOrWhiteSpace(value) && cell?.RawCell?.StyleIndex?.HasValue == true)
      {
        WorkbookStylesPart stylePart = RawDoc.WorkbookPart.GetPartsOfType<WorkbookStylesPart>().FirstOrDefault();
        CellFormat format = stylePart.Stylesheet.CellFormats.OfType<CellFormat>().ElementAt((int)cell.RawCell.StyleIndex.Value);
        uint? nfId = format?.NumberFormatId?.Value;
        if (nfId.HasValue)
        {
          NumberingFormat numFmt = stylePart.Stylesheet.NumberingFormats?.OfType<NumberingFormat>().Where(nf => nf.NumberFormatId == nfId.Value).FirstOrDefault();
          string fmtCode = numFmt?.FormatCode?.Value;
          if (!string.IsNullOrWhiteSpace(fmtCode))
          {
            // The number test runs before the date test. For example, text "1234.5" with format
            // "#,##0.00" matches "#,#" and returns 1234.5m. If the parse fails, the date test is
            // still tried.
            if ((fmtCode.Contains("#,#") || fmtCode.Contains("#.#") || fmtCode.Contains("0,0") 
              || fmtCode.Contains("0.0") || fmtCode.Contains("##")) || fmtCode.Contains("00"))
            {
              decimal dnum;
              if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out dnum))
              {
                return dnum;
              }
            }
            if (fmtCode.Contains("m") && fmtCode.Contains("d") && fmtCode.Contains("y"))
            {
              //must be date...
              double seriesDate;
              if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out seriesDate))
              {
                // The value is an OLE Automation serial day count from the 1899-12-30 base, so 1.5
                // is noon on the second day after the base.
                return (new DateTime(1899, 12, 30) + TimeSpan.FromDays(seriesDate)).ToShortUsDate();
              }
            }
          }
        }
      }
      return value;
    }

    /// <summary>
    /// RawDoc.Save pushes the package parts into BaseStream before the whole buffer is copied out.
    /// The target folder is created if it is missing.
    /// </summary>
    public void Save()
    {
      RawDoc.Save();
      BaseStream.Flush();
      string dir = Path.GetDirectoryName(SaveAsFileName);
      if (!Directory.Exists(dir))
      {
        Directory.CreateDirectory(dir);
      }
      File.WriteAllBytes(SaveAsFileName, BaseStream.ToArray());
    }

    public void Dispose()
    {
      // After this, RawDoc is null, so Sheets, Save and any cell access on this book throw.
      RawDoc?.Dispose();
      RawDoc = null;

      BaseStream?.Flush();
      BaseStream?.Close();
      BaseStream?.Dispose();
      BaseStream = null;

      _sheets = null;
    }

    public XlSheet this[int sheetIdx] => Sheets.ElementAt(sheetIdx);

    /// <summary>
    /// Names match ignoring case; an unknown name throws KeyNotFoundException instead of returning
    /// null.
    /// </summary>
    public XlSheet this[string sheetName] => Sheets.Where(x => string.Equals(sheetName, x.Name
      , StringComparison.InvariantCultureIgnoreCase))
      .FirstOrDefault() ?? throw new KeyNotFoundException($"Sheet with the name '{sheetName}' was not found.");

    public IEnumerator<XlSheet> GetEnumerator()
    {
      return Sheets.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return Sheets.GetEnumerator();
    }

  }

  public class XlSheet : IEnumerable<XlRow>
  {
    private WorksheetPart _part = null;
    private ICollection<XlRow> _rows = null;
    public XlSheet(XlBook parent, Sheet sheet)
    {
      Parent = parent ?? throw new ArgumentNullException("parent");
      RawSheet = sheet ?? throw new ArgumentNullException("sheet");
    }

    public XlBook Parent { get; private set; }
    public Sheet RawSheet { get; private set; }
    public string RelId => RawSheet.Id;
    public string SheetId => RawSheet.SheetId;
    public string Name => RawSheet.Name;
    /// <summary>
    /// The worksheet part is found by the sheet's relationship id and cached.
    /// </summary>
    public WorksheetPart RawPart => _part ?? (_part = Parent.RawDoc.WorkbookPart.GetPartById(RawSheet.Id) as WorksheetPart);
    public ICollection<XlRow> Rows
    {
      get
      {
        if (_rows == null)
          _rows = RawPart.Worksheet.Descendants<Row>()
            .Select(r => new XlRow(this, r)).ToList();
        // Rows without value-bearing cells are removed from the cache on every read of Rows; the
        // worksheet XML keeps them, with their formatting.
        for (int i = _rows.Count - 1; i >= 0; i--)
        {
          XlRow row = _rows.ElementAt(i);
          if (!row.Cells.Any())
          {
            _rows.Remove(row);
          }
        }
        return _rows;
      }
    }

    public XlRow AddRow()
    {
      // The last row is the template for the new one; on an empty sheet a bare Row before row 1 is
      // used, and the new row goes first in the sheet data.
      Row model = Rows?.LastOrDefault()?.RawRow ?? new Row() { RowIndex = 0 };
      // Every cell in the clone is cleared and readdressed to the new row. For example, B7 in
      // template row 7 becomes B8 with an empty string value. That CellValue keeps the row counted
      // by XlRow.Cells, so the Rows pruning keeps it.
      Row newRow = (Row)model.CloneNode(true);
      newRow.RowIndex += 1;

      List<Cell> cells = newRow.Descendants<Cell>().ToList();
      foreach (Cell c in cells)
      {
        c.RemoveAllChildren();
        StringValue cellReference = c.CellReference;
        c.ClearAllAttributes();
        if (cellReference.HasValue)
        {
          string col = ExcelUtils.GetColumn(cellReference.Value);
          cellReference.Value = ExcelUtils.GetAddress(col, (int)newRow.RowIndex.Value);
        }
        c.CellReference = cellReference;
        c.DataType = CellValues.String;
        c.CellValue = new CellValue(string.Empty);
      }
      // A blank row already at the new index is replaced, and the new row goes right after its
      // template, so row indexes stay unique and in order.
      SheetData sheetData = RawPart.Worksheet.GetFirstChild<SheetData>();
      sheetData.Elements<Row>().Where(r => r.RowIndex?.Value == newRow.RowIndex.Value).ToList().ForEach(r => r.Remove());
      sheetData.InsertAfter(newRow, model.Parent == null ? null : model);
      XlRow result = new XlRow(this, newRow);
      // The new row is added to the cached list directly instead of rebuilding it from the XML.
      Rows.Add(result);
      return result;
    }

    public XlCell this[string address] => this[ExcelUtils.GetRow(address), ExcelUtils.GetColumn(address)];

    public XlCell this[int rowIdx, string col]
    {
      get
      {
        string colIdx = ExcelUtils.GetAddress(col, rowIdx);
        // Only value-bearing cells are searched, so this returns null both for a missing address
        // and for a cell with no CellValue.
        return Rows.Where(r => r.RowIndex == rowIdx).SelectMany(r => r.Cells).Where(c => c.Address == colIdx).FirstOrDefault();
      }
    }

    public IEnumerator<XlRow> GetEnumerator()
    {
      return Rows.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return Rows.GetEnumerator();
    }
  }

  public class XlRow : IEnumerable<XlCell>
  {
    private ICollection<XlCell> _cells = null;
    private int? rIdx;

    public XlRow(XlSheet parent, Row row)
    {
      Parent = parent ?? throw new System.ArgumentNullException("parent");
      RawRow = row ?? throw new System.ArgumentNullException("row");
    }

    public XlSheet Parent { get; private set; }
    public Row RawRow { get; private set; }
    /// <summary>
    /// Derived from the cell addresses and cached. With no cells it is 0, and cells carrying
    /// different row numbers make SingleOrDefault throw.
    /// </summary>
    public int RowIndex => (rIdx ?? (rIdx = Cells.Select(c => c.RowIndex).Distinct().SingleOrDefault())).Value;
    public string LeftMostCol => Cells?.FirstOrDefault()?.Col ?? "A";
    public ICollection<XlCell> Cells
    {
      get
      {
        if (_cells == null)
          _cells = RawRow.Descendants<Cell>()
            .Where(c => c.Descendants<CellValue>().Any())
            .Select(c => new XlCell(this, c))
            .ToList();
        return _cells;
      }
    }

    public IEnumerator<XlCell> GetEnumerator()
    {
      return Cells.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return Cells.GetEnumerator();
    }
  }

  public class XlCell
  {
    private object _value;
    public XlCell(XlRow parent, Cell cell)
    {
      Parent = parent ?? throw new ArgumentNullException("parent");
      RawCell = cell ?? throw new ArgumentNullException("cell");
    }

    public XlRow Parent { get; private set; }
    public Cell RawCell { get; private set; }
    public string Address => RawCell.CellReference;

    public string Col => ExcelUtils.GetColumn(Address);
    public int RowIndex => ExcelUtils.GetRow(Address);
    /// <summary>
    /// A cell with no type attribute counts as String; GetCellValue uses this only to detect shared
    /// strings.
    /// </summary>
    public CellValues DataType => RawCell?.DataType?.Value ?? CellValues.String;
    public object Value
    {
      // The value is read once and cached; a set writes to the cell and drops the cached value.
      get { return _value ?? (_value = ((IXlCellValueProvider)Parent?.Parent?.Parent)?.GetCellValue(this)); }
      set { ((IXlCellValueProvider)Parent?.Parent?.Parent)?.SetCellValue(this, value); _value = null; }
    }
  }
}
