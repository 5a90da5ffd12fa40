namespace BrivaVik.Visualizer
{
}
