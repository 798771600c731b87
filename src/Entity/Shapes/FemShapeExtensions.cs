/*
 * Saves a shape to a binary stream and restores it: the writer emits the type code, the name, the
 * shape's own saved data, then a length-prefixed array of properties, and the reader consumes them
 * in exactly that order. A null shape is written as a lone zero type code, which the reader turns
 * back into null.
 */
using ModelInterface;
using ModelInterface.Shape;
using System;
using System.IO;

namespace Entity.Shapes
{
  public static class FemShapeExtensions
  {

        public static void WriteShape(this BinaryWriter binaryWriter, IShape shape)
        {
            if (shape != null)
            {
                binaryWriter.Write((int)shape.Type);
                binaryWriter.Write(shape.Name);
                ((ISaveBase)shape).Save(binaryWriter);
                double[] allProperties = shape.GetAllProperties();
                binaryWriter.Write(allProperties.Length);
                foreach (double allProperty in allProperties) binaryWriter.Write(allProperty);
            }
            else
            {
                // The reader treats type code 0 as null and reads nothing further.
                binaryWriter.Write(0);
            }
        }

        public static IShape ReadShape(this BinaryReader binaryReader)
        {
            IShape shape = null;
            var shapeType = (ShapeType)binaryReader.ReadInt32();
            if ((int)shapeType != 0)
            {
                string shapeName = binaryReader.ReadString();
                // Builds an empty shape of the stored type from fifty zeroed dimensions, then
                // fills it from the stream.
                shape = FemShape.CreateWithoutProperties(shapeType, new double[50], true);
                shape.Name = shapeName;
                ((ISave)shape).LoadData(binaryReader);
                // Length prefix sizes the array, so zero properties give an empty array.
                int allPropertiesLength = binaryReader.ReadInt32();
                var allProperties = new double[allPropertiesLength];
                for (int i = 0; i < allPropertiesLength; i++)
                {
                    allProperties[i] = binaryReader.ReadDouble();
                }
                shape.SetAllProperties(allProperties);
            }
            return shape;
        }
    }
}
