// ExtractWitness imports Witness.LocalData; none of its types is used.
namespace Witness.LocalData
{
}
