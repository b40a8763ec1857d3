/*
 * Adds start and end data points to an annotation to describe an arrow.
 */
using OxyPlot;

namespace SydeNo.GraphWithTable.ViewModel
{
    public class ArrowAnnotation : Annotation
    {

        public DataPoint StartPoint { get; set; }
        public DataPoint EndPoint { get; set; }
    }
}
