// Stand-in for the runtime control types of the GeneXus SDK (Artech.Genexus.Common.Types).
namespace Artech.Genexus.Common.Types
{
    public enum RuntimeControlType
    {
        Edit,
        Label,
        Button,
        Image,
        Grid,
        Group,
        Table,
        Tab,
        Grouping,
        ComboBox,
        DynamicComboBox,
        RadioButton,
        CheckBox,
        ErrorViewer,
        Script,
        Statement,
        Line,
        Shape,
        Event,
        SDT,
        EmbeddedPage,
        WebComponent,
        TextBlock,
        UserControl
    }
}
