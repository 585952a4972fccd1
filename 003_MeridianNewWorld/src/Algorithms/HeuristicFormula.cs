/*
 * Lists the distance estimates a path search can choose from. Values are explicit and start at 1,
 * so default(HeuristicFormula), which is 0, names no member.
 */
using System.Reflection.Emit;
using System.Security.Cryptography.X509Certificates;
using System.Runtime;

namespace Algorithms
{
    public enum HeuristicFormula
    {
        Manhattan = 1,
        MaxDXDY = 2,
        DiagonalShortCut = 3,
        Euclidean = 4,
        EuclideanNoSQR = 5,
        Custom1 = 6
    }
}
