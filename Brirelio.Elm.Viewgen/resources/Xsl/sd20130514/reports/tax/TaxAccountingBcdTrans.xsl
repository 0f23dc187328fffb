<?xml version="1.0" encoding="utf-8"?>
<!-- Barcode payload of one salary certificate: the TaxIndex-th tax salary (or annuity) of one
     person, as a TxAB document. The input is the Person element; the generator zips the output
     after its byte order mark. TaxSalaryReduced leaves out Income and GrossIncome. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration"
                xmlns="http://www.brirelio.ch/schema/sd/20060201/SalaryDeclarationTxAB" exclude-result-prefixes="sd">
  <xsl:output method="xml" encoding="utf-8"/>

  <xsl:param name="PersonIndex"/>
  <xsl:param name="TaxIndex"/>
  <xsl:param name="BarcodeType"/>
  <xsl:param name="SysV"/>
  <xsl:param name="SID"/>
  <xsl:param name="Uid"/>
  <xsl:param name="Hrrc"/>
  <xsl:param name="Zip"/>

  <xsl:template match="/sd:Person">
    <xsl:variable name="p" select="sd:Particulars"/>
    <xsl:variable name="tax" select="(.//sd:TaxSalary[$BarcodeType != 'TaxAnnuity'] | .//sd:TaxAnnuity[$BarcodeType = 'TaxAnnuity'])[number($TaxIndex)]"/>
    <TxAB>
      <SysV><xsl:value-of select="$SysV"/></SysV>
      <SID><xsl:value-of select="$SID"/></SID>
      <BarcodeType><xsl:value-of select="$BarcodeType"/></BarcodeType>
      <PersonIndex><xsl:value-of select="$PersonIndex"/></PersonIndex>
      <TaxIndex><xsl:value-of select="$TaxIndex"/></TaxIndex>
      <Employer>
        <xsl:if test="$Uid != ''"><Uid><xsl:value-of select="$Uid"/></Uid></xsl:if>
        <Hrrc><xsl:value-of select="$Hrrc"/></Hrrc>
        <Zip><xsl:value-of select="$Zip"/></Zip>
      </Employer>
      <Employee>
        <SV-AS-Number><xsl:value-of select="$p//sd:SV-AS-Number"/></SV-AS-Number>
        <Lastname><xsl:value-of select="$p/sd:Lastname"/></Lastname>
        <Firstname><xsl:value-of select="$p/sd:Firstname"/></Firstname>
        <DateOfBirth><xsl:value-of select="$p/sd:DateOfBirth"/></DateOfBirth>
      </Employee>
      <from><xsl:value-of select="$tax/sd:Period/sd:from"/></from>
      <until><xsl:value-of select="$tax/sd:Period/sd:until"/></until>
      <xsl:if test="$BarcodeType = 'TaxSalary'">
        <Income><xsl:value-of select="$tax/sd:Income"/></Income>
        <GrossIncome><xsl:value-of select="$tax/sd:GrossIncome"/></GrossIncome>
      </xsl:if>
      <NetIncome><xsl:value-of select="$tax/sd:NetIncome"/></NetIncome>
    </TxAB>
  </xsl:template>
</xsl:stylesheet>
