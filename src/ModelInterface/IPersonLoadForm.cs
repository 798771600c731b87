/*
 * Declares a modal dialog that is set up with a file name and a person type, then exposes the
 * contact it holds.
 */
using System.Windows.Forms;

namespace ModelInterface
{
    public interface IPersonLoadForm
    {
        IPersonContact PersonInfo { get; }
        void Init(string fileName, int personType);
        IPersonLoadForm GetInstanse();

        DialogResult ShowDialog();        
    }
}
