/*
 * Tests helpers that gather XPath matches under one wrapper root, turn a flat run of elements into
 * a DataSet, and parse text into a tree of elements with attributes and children. The Trades
 * fixture nests one trade inside group and adds an unrelated element, so both search depth and
 * column mismatches are covered.
 */
using System;
using System.Data;
using VelsaVik.XML;
using Xunit;

public class XmlHelpersTests
{
    const string Trades = "<trades><trade id=\"1\" name=\"a\" /><group><trade id=\"2\" name=\"b\" /></group><other x=\"9\" /></trades>";

    [Fact]
    public void GetElementStringWrapsEveryMatchInOneRoot()
    {
        // //trade matches at any depth, and no match still yields an empty root element.
        Assert.Equal("<root><trade id=\"1\" name=\"a\" /><trade id=\"2\" name=\"b\" /></root>", XmlHelpers.GetElementString("//trade", Trades));
        Assert.Equal("<root></root>", XmlHelpers.GetElementString("//missing", Trades));
    }

    [Fact]
    public void ToDataSetGivesOneRowPerElementWithTheFirstElementsColumns()
    {
        // Columns come from the first element's attributes in document order, so id comes before
        // name.
        DataTable table = XmlHelpers.ToDataSet(XmlHelpers.GetElementString("//trade", Trades)).Tables[0];

        Assert.Equal(new[] { "id", "name" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
        Assert.Equal(2, table.Columns.Count);
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal("2", table.Rows[1]["id"]);
        Assert.Equal("b", table.Rows[1]["name"]);
        Assert.Equal(0, XmlHelpers.ToDataSet(XmlHelpers.GetElementString("//missing", Trades)).Tables[0].Rows.Count);
    }

    [Fact]
    public void ToDataSetThrowsWhenALaterElementHasAnAttributeTheFirstLacks()
    {
        // On the raw Trades text, the element other has x, which the first element lacks.
        Assert.ThrowsAny<ArgumentException>(() => XmlHelpers.ToDataSet(Trades));
    }

    [Fact]
    public void GetElementsGivesTheNestedTreeWithAttributes()
    {
        // ChildElements holds elements only: the second b's text is not counted, and self-closing
        // tags still count as children.
        XmlElement root = XmlHelpers.GetElements("<a k=\"v\"><b n=\"1\"><c></c></b><b n=\"Zürich\">text</b></a>");

        Assert.Equal("a", root.Name);
        Assert.Equal("v", root.Attributes["k"]);
        Assert.Equal(2, root.ChildElements.Count);
        Assert.Equal("c", root.ChildElements[0].ChildElements[0].Name);
        Assert.Equal("Zürich", root.ChildElements[1].Attributes["n"]);

        XmlElement parent = XmlHelpers.GetElements("<a><b /><c /></a>");
        Assert.Equal("a", parent.Name);
        Assert.Equal(2, parent.ChildElements.Count);
    }
}
