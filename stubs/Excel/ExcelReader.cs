// Stand-in for the ExcelDataReader 2 API (namespace Excel) that the program was written against.
// That version can't be had; the reading itself is handed to ExcelDataReader 3.6.0.
using System;
using System.Data;
using System.IO;

namespace Excel
{
    public interface IExcelDataReader : IDisposable
    {
        bool IsFirstRowAsColumnNames { get; set; }
        DataSet AsDataSet();
        void Close();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateBinaryReader(Stream stream)
        {
            return new ExcelReader(ExcelDataReader.ExcelReaderFactory.CreateBinaryReader(stream));
        }

        public static IExcelDataReader CreateOpenXmlReader(Stream stream)
        {
            return new ExcelReader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(stream));
        }
    }

    internal sealed class ExcelReader : IExcelDataReader
    {
        private readonly ExcelDataReader.IExcelDataReader _reader;

        public ExcelReader(ExcelDataReader.IExcelDataReader reader)
        {
            _reader = reader;
        }

        public bool IsFirstRowAsColumnNames { get; set; }

        /// <summary>One table per worksheet, named after it.</summary>
        public DataSet AsDataSet()
        {
            DataSet result = new DataSet();
            do
            {
                DataTable table = new DataTable(_reader.Name);
                bool headerPending = IsFirstRowAsColumnNames;
                while (_reader.Read())
                {
                    if (headerPending)
                    {
                        for (int i = 0; i < _reader.FieldCount; i++)
                        {
                            string name = Convert.ToString(_reader.GetValue(i)).Trim();
                            string unique = name;
                            for (int n = 1; unique.Length > 0 && table.Columns.Contains(unique); n++)
                                unique = name + "_" + n;
                            table.Columns.Add(unique.Length > 0 ? unique : null, typeof(object));
                        }
                        headerPending = false;
                        continue;
                    }
                    while (table.Columns.Count < _reader.FieldCount)
                        table.Columns.Add(null, typeof(object));
                    object[] values = new object[table.Columns.Count];
                    for (int i = 0; i < _reader.FieldCount; i++)
                        values[i] = _reader.GetValue(i);
                    table.Rows.Add(values);
                }
                result.Tables.Add(table);
            } while (_reader.NextResult());
            return result;
        }

        public void Close()
        {
            _reader.Close();
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
