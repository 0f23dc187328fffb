<?xml version="1.0" encoding="utf-8"?>
<!-- FAK detailed report: per FAK institution, every person's FAK income and family allowances, with totals. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:variable name="messages" select="document('FakDetailedReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:call-template name="header"/>
    <xsl:call-template name="institution-report">
      <xsl:with-param name="kind" select="'FAK-CAF'"/>
      <xsl:with-param name="fig1" select="'FAK-CAF-Income'"/>
      <xsl:with-param name="fig2" select="'FamilyAllowance'"/>
    </xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
