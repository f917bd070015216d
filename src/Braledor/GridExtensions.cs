/*
 * Fluent helpers that set a view's Grid row, column and spans and return the same view; for
 * example, new Label().AssignToGrid(1, 2).SpanGrid(1, 3) places it in row 1, across columns 2 to
 * 4.
 */
using Microsoft.Maui.Controls;

public static class GridExtensions
{
    public static T AssignToGrid<T>(this T element, int row, int column) where T : View
    {
        element.SetValue(Grid.RowProperty, row);
        element.SetValue(Grid.ColumnProperty, column);
        return element;
    }

    public static T SpanGrid<T>(this T element, int rowSpan, int columnSpan) where T : View
    {
        element.SetValue(Grid.RowSpanProperty, rowSpan);
        element.SetValue(Grid.ColumnSpanProperty, columnSpan);
        return element;
    }
}
