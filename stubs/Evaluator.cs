// Replacement for the outside evaluator that CShapeMaster.ValidateFormula calls: it hands the
// expression on to info.lundin.math's ExpressionParser, which throws on an expression that
// does not parse.
using info.lundin.math;

namespace Evaluator
{
    public class Evaluator
    {
        public static string EvalToString(string sExpression)
        {
            return new ExpressionParser().Parse(sExpression).ToString();
        }
    }
}
