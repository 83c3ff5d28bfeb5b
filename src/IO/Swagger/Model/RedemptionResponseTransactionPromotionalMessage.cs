using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{ 
  /// <summary>
  /// RedemptionResponseTransactionPromotionalMessage
  /// </summary>
  [DataContract]
  public class RedemptionResponseTransactionPromotionalMessage : IEquatable<RedemptionResponseTransactionPromotionalMessage>, IValidatableObject
  { 
           
    /// <summary>
    /// Layout is stored as the given list reference, so changes the caller makes to that list later
    /// show up in this instance.
    /// </summary>
    public RedemptionResponseTransactionPromotionalMessage(string type = null, string actions = null, List<string> layout = null)
    {
      this.Type = type;
      this.Actions = actions;
      this.Layout = layout;
    }
    
    /// <summary>
    /// Returns type of unit.
    /// </summary>
    /// <value>Returns type of unit.</value>
    [DataMember(Name="Type", EmitDefaultValue=false)]
    public string Type { get; set; }


    /// <summary>
    /// Returns actions per unit.
    /// </summary>
    /// <value>Returns actions per unit.</value>
    [DataMember(Name="Actions", EmitDefaultValue=false)]
    public string Actions { get; set; }


    /// <summary>
    /// Gets or Sets Layout
    /// </summary>
    [DataMember(Name="Layout", EmitDefaultValue=false)]
    public List<string> Layout { get; set; }

    
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      // Type and Actions print as plain text, while Layout is appended through the list's own
      // ToString.
      var sb = new StringBuilder();
      sb.Append("class RedemptionResponseTransactionPromotionalMessage {\n");
      sb.Append("  Type: ").Append(Type).Append("\n");
      sb.Append("  Actions: ").Append(Actions).Append("\n");
      sb.Append("  Layout: ").Append(Layout).Append("\n");
      sb.Append("}\n");
      return sb.ToString();
    }

    /// <summary>
    /// Returns the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
    public virtual string ToJson()
    {
      // When a field is null, it is left out of the JSON rather than written as null.
      return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="input">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object input)
    {
      // The "as" cast turns a null argument or any other type into null, and the typed overload
      // then answers false.
      return this.Equals(input as RedemptionResponseTransactionPromotionalMessage);
    }

    /// <summary>
    /// Returns true if RedemptionResponseTransactionPromotionalMessage instances are equal
    /// </summary>
    /// <param name="input">Instance of RedemptionResponseTransactionPromotionalMessage to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(RedemptionResponseTransactionPromotionalMessage input)
    {
      // A null input is never equal to this instance.
      if (input == null)
        return false;

      // The strings compare by value. Layout matches when both sides are the same reference,
      // including both null, or when both hold the same items in the same order. A null list never
      // equals an empty one.
      return 
        (
          this.Type == input.Type ||
          (this.Type != null &&
          this.Type.Equals(input.Type))
        ) && 
        (
          this.Actions == input.Actions ||
          (this.Actions != null &&
          this.Actions.Equals(input.Actions))
        ) && 
        (
          this.Layout == input.Layout ||
          this.Layout != null &&
          input.Layout != null &&
          this.Layout.SequenceEqual(input.Layout)
        );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
      // The wrapping multiply-and-add cannot throw on overflow inside this block.
      unchecked // Overflow is fine, just wrap
      {
        // Null fields add nothing, so an instance with all fields null hashes to 41.
        int hashCode = 41;
        if (this.Type != null)
          hashCode = hashCode * 59 + this.Type.GetHashCode();
        if (this.Actions != null)
          hashCode = hashCode * 59 + this.Actions.GetHashCode();
        if (this.Layout != null)
          foreach (var item in this.Layout)
            hashCode = hashCode * 59 + (item == null ? 0 : item.GetHashCode());
        return hashCode;
      }
    }

    /// <summary>
    /// To validate all properties of the instance
    /// </summary>
    /// <param name="validationContext">Validation context</param>
    /// <returns>Validation Result</returns>
    IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
      // There are no length or content rules here, so validation always succeeds with no results.
      yield break;
    }
  }

}
