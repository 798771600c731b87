/*
 * A plain data holder that pairs an output vector's id and title with its result category and
 * group; the constructor sets all four, and public setters can change them later.
 */
using DALTEDOR.FEMInterface.Enums;

namespace FemapAPI2020
{
    public class OutputVector
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public Common.CategoryResultType Category { get; set; }
        public OutputVectorGroup VectorCategory { get; set; }
        public OutputVector(int id, string title, Common.CategoryResultType category, OutputVectorGroup vectorCategory)
        {
            this.Id = id;
            this.Title = title;
            this.Category = category;
            this.VectorCategory = vectorCategory;
            
        }


    }
}
