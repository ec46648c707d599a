/*
 * Tree node linked by Id and ParentId, holding its children as a list of T.
 */
using System.Collections.Generic;

namespace Renraro.Tree
{
    public interface ITreeNode<T> where T : class
    {
        int Id { get; set; }
        int ParentId { get; set; }
        IList<T> Children { get; set; }
    }
}
